/*
 * Holds the game's sound clips on one shared instance and reads two PlayerPrefs switches, one for
 * background music and one for effects. Awake sets the instance, seeds both switches to 1 and then
 * applies the music switch. PlayMP3S hands gun or hit clips to callers to play, while button
 * sounds play on this object's own AudioSource.
 */
using UnityEngine;

public class Audio_Controller : MonoBehaviour
{
    public AudioClip bullet01;
    public AudioClip bullet02;
    public AudioClip bullet03;
    public AudioClip bullet04;
    public AudioClip bullet05;
    public AudioClip MonOnHit;
    public AudioClip button01;
    public AudioClip button02;
    public static Audio_Controller _myAUD;//public是为了 让其他脚本可以访问

    public GameObject backMp3;
    private void Awake()
    {
        if (_myAUD == null)//单例模式
        {
            _myAUD = this;
        }
        else
        {
            Destroy(this);
        }
        // Seeding before BackMp3 runs means a first launch, with no saved keys, starts with music
        // and effects on, since GetInt would otherwise read 0.
        if (!PlayerPrefs.HasKey("音乐")) { PlayerPrefs.SetInt("音乐", 1); }
        if (!PlayerPrefs.HasKey("音效")) { PlayerPrefs.SetInt("音效", 1); }

        BackMp3();
    }

    //背景音乐
    public void BackMp3()
    {
        if (PlayerPrefs.GetInt("音乐") == 0)
        {
            backMp3.SetActive(false);
        }
        else
        {
            backMp3.SetActive(true);
        }
    }

    //音效播放
    internal AudioClip PlayMP3S(int Gunid)//播放枪械音效
    {
        // Only the stored value 1 enables effects; any other value makes this return null, so
        // callers get no clip to play.
        if (PlayerPrefs.GetInt("音效") == 1)
        {
            switch (Gunid)
            {
                case 1:
                    return bullet01;
                case 2:
                    return bullet02;
                case 3:
                    return bullet03;
                case 4:
                    return bullet04;
                case 5:
                    return bullet05;
                case 33:
                    return MonOnHit;
                // Ids outside 1–5 and 33, e.g. 7, fall back to the first gun clip.
                default:
                    return bullet01;
            }
        }
        return null;
    }

    //点击音效
    public void ButtonMp3Play()
    {
        if (PlayerPrefs.GetInt("音效") == 1)
        {
            GetComponent<AudioSource>().clip = button01;
            GetComponent<AudioSource>().Play();
        }
    }

    public void Button02Mp3Play()
    {
        if (PlayerPrefs.GetInt("音效") == 1)
        {
            GetComponent<AudioSource>().clip = button02;
            GetComponent<AudioSource>().Play();
        }
    }
}
