// The scene table: stands in for the game's scene files, which are not written. Each block is one
// scene: the scripts it holds (one GameObject each, a root unless set under another) and the
// inspector values its jobs need, as the scene file would hold them. References left null are
// filled by the engine stand-in (EngineLoop.cs). Application.LoadLevel(name) builds the block of
// that name.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The first scene. GlobalSystem keeps its object, with the objects under it, across scenes.
        EngineLoop.AddScene("Splash", scene =>
        {
            scene.Add<Splashscreen>();
            GlobalSystem global = scene.Add<GlobalSystem>(system =>
            {
                system.loadSessionID = true;
                system.listIconCurrency.AddRange(new IconCurrency[3]);
            });
            Under(global, scene.Add<LanguageManager>(), true);
            Under(global, scene.Add<SoundUtility>(sound => sound.sfxClip = new AudioClip[13]), true);
            Under(global, scene.Add<PokerGlobalSingleButton>(), false);
            Under(global, scene.Add<PokerGlobalConfirm>(), false);
            Under(global, scene.Add<PokerShopSuccess>(), false);
        });

        EngineLoop.AddScene("Language Selection", scene =>
        {
            scene.Add<LanguageSystem>();
        });

        EngineLoop.AddScene("Loading", scene =>
        {
            scene.Add<LoadingSystem>(loading =>
            {
                loading.versionID = 1;
                loading.versionDetail = "1.0";
            });
        });

        EngineLoop.AddScene("Login", scene =>
        {
            scene.Add<LoginSystem>();
            scene.Add<LoginMultilanguage>();
        });

        EngineLoop.AddScene("Lobby", scene =>
        {
            scene.Add<LobbySystem>();
            scene.Add<LobbyChat>();
            scene.Add<LobbyDaily>();
            scene.Add<LobbyReward>();
            scene.Add<LobbyEvent>();
            scene.Add<LobbyMultiLanguage>();
            scene.Add<HUDSystem>();
            scene.Add<SingleSpritesheetAnimation>(animation => animation.gameObject.AddComponent<Image>());
        });
    }

    /// <summary>Puts the script's object under the parent's, shown or hidden, as the scene file lays them out.</summary>
    static void Under(Component parent, Component child, bool active)
    {
        child.transform.SetParent(parent.transform);
        child.gameObject.SetActive(active);
    }
}
