using UnityEngine;

/// <summary>
/// The hero's exp and level, by the totals in Constants.Level.
/// </summary>
public static class LevelUpManager
{
    public static HeroModel heroModel
    {
        get { return Models.Get<HeroModel>(); }
    }

    /// <summary>
    /// Exp gained inside the current level.
    /// </summary>
    public static long levelTotalExp
    {
        get { return heroModel.totalExp - Constants.Level.CalcRequiredTotalExpFor(heroModel.level); }
    }

    /// <summary>
    /// Exp the current level needs in all.
    /// </summary>
    public static long levelRequiredTotalExp
    {
        get
        {
            var level = heroModel.level;
            return Constants.Level.CalcRequiredTotalExpFor(level + 1) - Constants.Level.CalcRequiredTotalExpFor(level);
        }
    }

    public static float expRate
    {
        get { return Mathf.Clamp01((float)levelTotalExp / levelRequiredTotalExp); }
    }

    /// <summary>
    /// Adds exp; true when it reaches the next level (one level at a time, up to the max).
    /// </summary>
    public static bool AddExp(int exp)
    {
        var hero = heroModel;
        hero.totalExp += exp;
        if (hero.level >= Constants.Level.max || levelTotalExp < levelRequiredTotalExp)
        {
            return false;
        }
        hero.level++;
        return true;
    }
}
