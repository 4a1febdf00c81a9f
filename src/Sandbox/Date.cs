/*
 * Serializable year, month and day, each defaulting to zero, unvalidated.
 */
namespace Sandbox
{
    [System.Serializable]
    public class Date
    {
        public int year = 0;
        public int month = 0;
        public int day = 0;
    }
}
