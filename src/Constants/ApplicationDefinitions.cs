/*
 * Groups the game's fixed tuning values as static properties and constants on small classes:
 * links, ad pacing, levelling, enemy spawning, sensitivity, purchase product ids and local
 * notification schedules. Only Level and LocalPushNotification compute anything.
 * LocalPushNotification reads the localized texts and the hero's level each time it is called.
 */
namespace Constants {

    public class Sns {
        /// <summary>
        /// Fixed link strings and the analytics id, returned as constants.
        /// </summary>
        public static string applicationUrl {
            get {
                return "http://app.example/lg/girlsschool";
            }
        }

        public static string otherAppUrl {
            get {
                return "http://applist.example/ad/girlsschool?lang=ja";
            }
        }
        
        public static string googleAnalyticsId {
            get {
                return "YOUR_GOOGLE_ANALYTICS_ID";
            }
        }
    }

    public class Ads {
        public static int showChangeScreenInterstitialCountPer {
            get {
                return 10;
            }
        }
    }

    public class Level {
        /// <summary>
        /// Defeat counts for each of eight stages; CalcRequiredTotalExpFor cycles through them in
        /// order.
        /// </summary>
        private static int[] defeatCountPerStage = new int[8] {
            15,30,40,60,100,150,200,300
        };

        private static int expPerEnemy {
            get {
                return 1;
            }
        }

        /// <summary>
        /// Sums the defeat counts in order, wrapping back to the first after the eighth, and stops
        /// after level - 1 entries. Level 2 gives 15, level 3 gives 45, level 9 gives 895, and
        /// level 10 gives 895 + 15 = 910. Levels of 1 or less, including negatives, need 0.
        /// </summary>
        public static long CalcRequiredTotalExpFor( long level ) {
            if ( level <= 1 ) {
                return 0;
            }
            long requiredExp = 0;
            long prevStage = 1;
            while ( true ) {
                for ( var i = 0; i < defeatCountPerStage.Length; i++ ) {
                    requiredExp += defeatCountPerStage[i] * expPerEnemy;
                    // prevStage counts the entries added so far; the check follows each addition,
                    // and the outer while restarts the table for levels above 9.
                    if ( prevStage >= level - 1 ) {
                        return requiredExp;
                    }
                    prevStage++;
                }
            }
        }

        public static long max {
            get {
                return 31;
            }
        }

        /// <summary>
        /// Levels 8 and below, including zero and negatives, count as the first round.
        /// </summary>
        public static bool IsFirstRound( int level ) {
            return level <= 8;
        }

        /// <summary>
        /// Decides from the saved "StageNumber" preference: true for stages 1, 9, 17 and 25, and
        /// false when nothing is saved, since GetInt then returns 0.
        /// </summary>
        public static bool IsRoundFirstLevel( int level ) {
            return UnityEngine.PlayerPrefs.GetInt( "StageNumber" ) % 8 == 1;
        }

        public static int secondRoundExpBonusRate {
            get {
                return 2;
            }
        }
    }

    public class Enemy {

        public static int rarityMax {
            get {
                return 5;
            }
        }

        public static int maxPerWave {
            get {
                return 10;
            }
        }

        public static float spawnInterval {
            get {
                return 15;
            }
        }

        public static int boostEnemyRarityAndOverAssurance {
            get {
                return 2;
            }
        }

        public static int boostEnemyRarityAndOverAssuranceCount {
            get {
                return 1;
            }
        }

        /// <summary>
        /// Each rarity from 1 to 5 has its own value; any other rarity returns 0.
        /// </summary>
        public static float normalSpawnRate( int rarity ) {
            switch ( rarity ) {
                case 1:
                    return 900f;
                case 2:
                    return 16.875f;
                case 3:
                    return 7.5f;
                case 4:
                    return 2.6f;
                case 5:
                    return 1.1f;
            }
            return 0;
        }

        /// <summary>
        /// Rarities 2 to 5 get exactly three times their normal value (1.1 becomes 3.3), while
        /// rarity 1 drops from 900 to 700; any other rarity returns 0.
        /// </summary>
        public static float gainedSpawnRate( int rarity ) {
            switch ( rarity ) {
                case 1:
                    return 700f;
                case 2:
                    return 50.625f;
                case 3:
                    return 22.5f;
                case 4:
                    return 7.8f;
                case 5:
                    return 3.3f;
            }
            return 0;
        }
    }

    public class Sensitivity {
        public static float max {
            get {
                return 100;
            }
        }

        public static float gainBeatEnemy {
            get {
                return 0;
            }
        }

        public static float gainPickupGomi {
            get {
                return 5;
            }
        }

        public static float losePerSeconds {
            get {
                return 0.05f;
            }
        }
    }

    public class Purchase {
        public const string enemyBooster1 = "com.miveno.girlsschool.iaps.booster1";
        public const string enemyBooster2 = "com.miveno.girlsschool.iaps.booster2";
        public const string enemyBooster3 = "com.miveno.girlsschool.iaps.booster3";
        public const string enemyBooster4 = "com.miveno.girlsschool.iaps.booster4";
        public const string gainExp = "com.miveno.girlsschool.iaps.gainexp";
        public const string gainRarity = "com.miveno.girlsschool.iaps.gainrarity";

        /// <summary>
        /// Yields all six ids lazily; each enumeration starts again from the first.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> productIds {
            get {
                yield return enemyBooster1;
                yield return enemyBooster2;
                yield return enemyBooster3;
                yield return enemyBooster4;
                yield return gainExp;
                yield return gainRarity;
            }
        }

        /// <summary>
        /// Only the first booster plus the two gain products.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> normalProductIds {
            get {
                yield return enemyBooster1;
                yield return gainExp;
                yield return gainRarity;
            }
        }

        /// <summary>
        /// The four boosters, without the gain products.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> discountProductIds {
            get {
                yield return enemyBooster1;
                yield return enemyBooster2;
                yield return enemyBooster3;
                yield return enemyBooster4;
            }
        }
    }

    public class LocalPushNotification {
        /// <summary>
        /// Pairs a delay in seconds with the message text.
        /// </summary>
        public struct Definition {
            public int delaySeconds;
            public string message;

            public Definition( int delaySeconds,string message ) {
                this.delaySeconds = delaySeconds;
                this.message = message;
            }
        }

        /// <summary>
        /// Builds a new list on each call: 2 hours (7,200 s), then 2, 7 and 21 days minus 30
        /// minutes (171,000, 603,000 and 1,812,600 s).
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Definition> ReadDefinitions() {
            var definitions = new System.Collections.Generic.List<Definition> {
                new Definition( Hour( 2 ),Localization.Get( "LOCAL_PUSH_NOTIFICATION_1" ) ),
                new Definition( Day( 2 ) - Min( 30 ),Localization.Get( "LOCAL_PUSH_NOTIFICATION_2" ) ),
                new Definition( Day( 7 ) - Min( 30 ),Localization.Get( "LOCAL_PUSH_NOTIFICATION_3" ) ),
                new Definition( Day( 21 ) - Min( 30 ),Localization.Get( "LOCAL_PUSH_NOTIFICATION_4" ) ),
            };
            // Heroes below level 4 also get a message at 1 day minus 30 minutes (84,600 s),
            // appended last, so the list is not ordered by delay.
            if ( Models.Get<HeroModel>().level < 4 ) {
                definitions.Add( new Definition( Day( 1 ) - Min( 30 ),Localization.Get( "LOCAL_PUSH_NOTIFICATION_5" ) ) );
            }
            return definitions;
        }

        /// <summary>
        /// Min, Hour and Day convert to seconds in int arithmetic; Day(21) is 1,814,400, well
        /// inside the int range.
        /// </summary>
        private static int Min( int min ) {
            return min * 60;
        }

        private static int Hour( int hour ) {
            return hour * 60 * 60;
        }

        private static int Day( int day ) {
            return day * 60 * 60 * 24;
        }
    }

}
