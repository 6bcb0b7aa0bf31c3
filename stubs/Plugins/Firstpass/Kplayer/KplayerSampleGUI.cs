// Stand-in for the Kplayer plug-in's sample script that plays the hut's TV video.
using UnityEngine;

public class KplayerSampleGUI : MonoBehaviour
{
    public KplayerCtrl player;
    public string uri;
    public bool isshow;

    public void Play()
    {
        if (player.getState() == KplayerCtrl.PlayerState.Paused) player.setPause(false);
        else
        {
            player.init();
            player.setUri(uri);
            player.start();
        }
    }

    // Pauses.
    public void ZhanTing() { player.setPause(true); }
}
