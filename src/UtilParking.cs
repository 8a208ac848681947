public static class UtilParking {

    public static string FormatSeconds(float seconds) {
        int whole = (int)seconds;
        return whole / 60 + ":" + (whole % 60).ToString("00");
    }
}
