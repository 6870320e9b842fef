/*
 * Holds shared game settings as static members: screen aspect ratios, timing and force values,
 * score points per block material, object tag names, layer names and PlayerPrefs keys. None of it
 * is instance state, so every value is read through the class name.
 */
using UnityEngine;

public class Constants:MonoBehaviour
	{
		public static Vector2 IPHONE_ASPECT_RATIO = new Vector2(16, 9);
		public static Vector2 IPAD_ASPECT_RATIO = new Vector2(4, 3);

		public const float BALL_DESTROY_TIME = 1f;
		public const float NEXT_BALL_WAIT_TIME = 4f;
		public const float BLOCK_DESTRUCTION_FACTOR = 0.01f;
		public const float FORCE_SPEED = 150f;
		public const float CHAPTER_SELECT_X_LIMIT = -65;
		public const string CHAPTER_HIGHSCORE = "ChapterHighScore";
		public const string TAG_SIDE_BOUNDRY = "SideBoundry";

		/// <summary>
		/// Point values named after the block materials and pins whose tags are listed below.
		/// </summary>
		public const float GLASS_POINT = 400f;
		public const float GRASS_POINT = 400f;
		public const float ICE_POINT = 400f;
		public const float ROCK_POINT = 600f;
		public const float MAGMA_POINT = 600f;
		public const float PIN_POINT = 2000f;
		public const float BOSS_PIN_POINT = 5000f;
		public const float REMAINING_BALL_POINT = 10000f;
		public const float IAP_BALL_LEVEL_DESTROY = 25000f;

		// TAG_INFORMATION
		public const string TAG_NORMALBALL = "NormalBall";
		/// <summary>
		/// Tag strings must match the tags defined in the Unity project exactly, because CompareTag
		/// looks them up by name.
		/// </summary>
		public const string TAG_BULLET = "Bullet";
		public const string TAG_GRANADE = "Granade";
		public const string TAG_POISON = "Poison";
		public const string TAG_FIREBALL = "FireBall";
		public const string TAG_WATERBALL = "WaterBall";
		public const string TAG_ICEBALL = "IceBall";
		public const string TAG_EARTHQUAKE = "EarthQuake";
		public const string TAG_BLACK_HOLE = "BlackHole";
		public const string TAG_LIGHT_BALL = "LightBall";
		public const string TAG_GLOW_BALL = "GlowBall";

		public const string TAG_GRASS = "Grass";
		public const string TAG_GLASS = "Glass";
		public const string TAG_ICE = "Ice";
		public const string TAG_MAGMA = "Magma";
		public const string TAG_ROCK = "Rock";
		public const string TAG_WOOD = "Wood";
		public const string TAG_PIN = "Pin";

		//Layer Name
		public const string LAYER_BASEBALL = "BaseBall";
		/// <summary>
		/// LAYER_BASEBALL above is the layer that Level's touch raycast accepts as swipeable.
		/// </summary>
		public const string LAYER_IGNORE = "IgnoreLayer";

		// PREF
		public const string PREF_CHAPTER_KEY = "CurrentChapter";
		public const string PREF_CHAPTER_PANEL_POSITION = "ChapterPosition";
		public const string PREF_SOUND_KEY = "Sound";
		/// <summary>
		/// These three ball keys hold how many of each special ball the player owns. DugOutBall
		/// compares its ballName against them, and IAPBall adds purchased counts under the same
		/// key.
		/// </summary>
		public const string PREF_EARTHQUAKE_BALL = "EarthQuakeBall";
		public const string PREF_BLACKHOLE_BALL = "BlackHoleBall";
		public const string PREF_LIGHT_BALL = "LightBall";
	}
