/*
 * Builds Resources paths for character atlases and loads them as UIAtlas, returning null when
 * nothing exists at the path.
 */
using UnityEngine;

public class CharacterAtlases {

    /// <summary>
    /// The enemy path ignores the animation argument, because one atlas serves every animation of
    /// that id.
    /// </summary>
    public static UIAtlas LoadEnemyAtlas( string type,string name,string id,string animation ) {
        var path = string.Format( "Character Animation Atlases/{0}/{1}/{2}",type,name,id + " Animation Atlas" );
        return Resources.Load<UIAtlas>( path );
    }

    /// <summary>
    /// For type "X", name "Y", id "7" and animation "Walk", the path is "Character Atlases/X
    /// Atlases/Y/7 Walk Atlas".
    /// </summary>
    public static UIAtlas LoadAtlas( string type,string name,string id,string animation ) {
        var path = string.Format(
            "Character Atlases/{0}/{1}/{2}",type + " Atlases",name,id + " " + animation + " Atlas" );
        return Resources.Load<UIAtlas>( path );
    }

}
