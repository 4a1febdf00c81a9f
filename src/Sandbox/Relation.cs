/*
 * Plain data types for a relation between two characters: a numeric value, a type code from
 * RelationType, and the date and place of last contact. RelationValueForType gives a rising value
 * for each type up to marriage.
 */
using SimpleJSON;

namespace Sandbox {
		public class Location
	{
		public int cityID;
		public int blockID;
        public int buildingID;
    }
    public class RelationType
    {
        /// <summary>
        /// Codes run 0 to 7 from enemy to relative; these are mutable static fields, so any code
        /// may reassign them.
        /// </summary>
        public static int enemy = 0;
        public static int dislike = 1;
        public static int stranger = 2;
        /// <summary>
        /// Being const, this value is copied into callers at compile time, so changing it needs
        /// them rebuilt.
        /// </summary>
        public const int acquaintance = 3;
        public static int friend = 4;
        public static int lover = 5;
        public static int marrage = 6;
        public static int relative = 7;
    }
    public class RelationValueForType
    {
        public static int valueForEnemy = 50;
        public static int valueForDislike = 100;
        public static int valueForStanger = 150;
        public static int valueForAcquaintance = 200;
        public static int valueForFriend = 250;
        public static int valueForLover = 350;
        public static int valueForMarrage = 400;
    }
    public class Relation
    {
        public int c1ID;
        public int c2ID;
        public int characterID;

        //关系值
        public int relationship;
        public int relationType; //查表参考RelationType
        public int lastContactYear;
        public int lastContactMonth;
        public int lastContactDay;
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public Location lastContactLocation;
    }
}
