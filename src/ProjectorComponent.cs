/*
 * Toggles a projector video on each mouse press on this object. The first press lowers the screen
 * through the animator, pauses background music and starts a stream. The next press stops and
 * releases the player, resumes music and raises the screen. showFlag tracks which half comes next,
 * and the animation and music still toggle when scrMedia is unset.
 */
using UnityEngine;


public class ProjectorComponent : MonoBehaviour
{

    public Animator animator;
    private string movie = string.Empty;
    private bool showFlag = false;
    public KplayerCtrl scrMedia;

    void OnMouseDown()
    {
        if (!showFlag)
        {
            animator.SetBool("xia", true);
            animator.SetBool("shang", false);
            Messenger.Broadcast("PauseBGM");
            playVideo();
            showFlag = true;
        }
        else
        {
            stopVideo();
            Messenger.Broadcast("PlayBGM");
            animator.SetBool("xia", false);
            animator.SetBool("shang", true);
            showFlag = false;
        }
    }


    private void playVideo()
    {
        if(null!= scrMedia){
            // The listener is added on every play and removed again on stop.
            scrMedia.mOnStateChangedListener += OnState;
            //初始化url
            movie = "http://media.example/stream.m3u8";
            scrMedia.init();
            //设置播放的网址
            scrMedia.setUri(movie);
            //开始播放
            scrMedia.start();
        }
    }

    private void stopVideo()
    {
        if(null!=scrMedia){
            scrMedia.setPause(true);
            scrMedia.mOnStateChangedListener -= OnState;
            // Release follows the unsubscribe, and playVideo calls init again before the player is
            // reused.
            scrMedia.release();
        }
    }


    //判断播放出错时
    private void OnState(KplayerCtrl.PlayerState state)
    {
        if (state == KplayerCtrl.PlayerState.Error)
        {
            Debug.Log("video error");
        }
    }
}
