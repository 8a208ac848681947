public enum ScreenName {
    Titlescreen = 0,
    Game = 1,
    Garage = 2,
}
