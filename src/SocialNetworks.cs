/*
 * Builds localised share messages by filling a format string's {0} with character text and {1}
 * with the application URL.
 */
using UnityEngine;

public class SocialNetworks : MonoBehaviour
{
		private HeroModel _heroModel;
		public HeroMetadata currentHeroMetadata;
		
		private void Start ()
		{
				_heroModel = Models.Get<HeroModel> ();
		}
	
		public string MakeCommonShareMessage ()
		{
				// Passes level 0, so the staff branch with the current hero's share name is taken.
				return MakeCharacterDetailShareMessage (currentHeroMetadata, 0);
		}

		public string MakeCharacterDetailShareMessage (CharacterMetadata metadata, int level = 0)
		{
				// Any non-zero level uses that level's fixed text and ignores metadata; level 0
				// reads shareName from the metadata as StaffMetadata.
				if (level != 0) {
						return string.Format (Localization.Get ("STATUS_SNS_POST_MESSAGE"), SnsTextSelect (level), Constants.Sns.applicationUrl);
				}
				StaffMetadata staff = metadata as StaffMetadata;
				return string.Format (Localization.Get ("STATUS_SNS_POST_MESSAGE"), staff.shareName, Constants.Sns.applicationUrl);
		}

        public string MakeDiscoverEnemyShareMessage (EnemyMetadata metadata)
        {
            return string.Format (Localization.Get ("SNS_POST_MESSAGE_DISCOVER_ENEMY"), metadata.SnsShareText, Constants.Sns.applicationUrl);
        }

		public string SnsTextSelect (int level)
		{
				// Levels 1 to 8 map to fixed labels, and any other level gives null.
				switch (level) {
				case 1:
						return "1年生";
				case 2:
						return "陸上部";
				case 3:
						return "飼育委員";
				case 4:
						return "テニス部";
				case 5:
						return "図書委員";
				case 6:
						return "弓道部";
				case 7:
						return "バレー部";
				case 8:
						return "管弦楽部";
				}
				return null;
		}
}
