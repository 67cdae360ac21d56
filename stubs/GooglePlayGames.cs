// Stand-in for the Google Play Games plugin: MainMenuManager names the namespace and calls nothing of it.
namespace GooglePlayGames {}
