/*
 * Holds a command id with wish values; CompareWish orders entries by descending wish.
 */
using SimpleJSON;

namespace Sandbox {
		public class InteractCmdWish
	{
		public int cmdId;
		public int wish;
		public int wishDesc;

		public static int CompareWish(InteractCmdWish a,InteractCmdWish b)
		{
			if(a.wish < b.wish )return 1;
			if(a.wish > b.wish )return -1;
			return 0;
		}
	}
}
