public static class GameUtils
{
    public static string getFormattedTimeFromSecond(float _seconds)
    {
        int seconds = (int)_seconds;
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
