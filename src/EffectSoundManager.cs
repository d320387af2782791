/*
 * Plays short sound effects through AudioSource components on named children of the object this
 * component sits on. Awake stores the static instance and looks up each child once, so later calls
 * go straight to the stored sources. Each sound has a play method and a stop method. A play method
 * does nothing while isSoundEffectOn is false or while that source is already playing. A stop
 * method halts the source only if it is playing. Instance stays null until Awake has run.
 */
using UnityEngine;

public class EffectSoundManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if more than one instance wakes, the last one to wake replaces the
    /// others.
    /// </summary>
    public static EffectSoundManager Instance;

    /// <summary>
    /// Looked up in Awake from the child named btn_click; the other sources come from children
    /// named after their fields.
    /// </summary>
    AudioSource btn_click;
    AudioSource food_finish;
    AudioSource gold;
    /// <summary>
    /// guide1 to guide7 hold one source per guide step, from children named guide1 to guide7.
    /// </summary>
    AudioSource guide1;
    AudioSource guide2;
    AudioSource guide3;
    AudioSource guide4;
    AudioSource guide5;
    AudioSource guide6;
    AudioSource guide7;
    /// <summary>
    /// Every play method checks this flag but no stop method does, so turning it off blocks new
    /// sounds while letting a sound that is already playing finish.
    /// </summary>
    public bool isSoundEffectOn = true;

    void Awake()
    {
        Instance = this;
        // Each named child must exist and carry an AudioSource before Awake runs, because the play
        // and stop methods use these fields with no null check.
        btn_click = transform.GetChildByName("btn_click").GetComponent<AudioSource>();
        food_finish = transform.GetChildByName("food_finish").GetComponent<AudioSource>();
        gold = transform.GetChildByName("gold").GetComponent<AudioSource>();
        guide1 = transform.GetChildByName("guide1").GetComponent<AudioSource>();
        guide2 = transform.GetChildByName("guide2").GetComponent<AudioSource>();
        guide3 = transform.GetChildByName("guide3").GetComponent<AudioSource>();
        guide4 = transform.GetChildByName("guide4").GetComponent<AudioSource>();
        guide5 = transform.GetChildByName("guide5").GetComponent<AudioSource>();
        guide6 = transform.GetChildByName("guide6").GetComponent<AudioSource>();
        guide7 = transform.GetChildByName("guide7").GetComponent<AudioSource>();
    }

    //点击按钮
    public void playBtnClickAudio()
    {
        if (!isSoundEffectOn) return;

        // Play is skipped while the clip is playing, so rapid repeated clicks don't restart it;
        // several calls within one clip length give one sound.
        if (!btn_click.isPlaying)
        {
            btn_click.Play();
        }
    }

    /// <summary>
    /// Runs whatever isSoundEffectOn holds, so a clip started before muting can still be cut off.
    /// </summary>
    public void StopBtnClickAudio()
    {
        if (btn_click.isPlaying)
        {
            btn_click.Stop();
        }
    }

    //菜品完成
    public void playFoodFinishAudio()
    {
        if (!isSoundEffectOn) return;

        // Same rule as the click sound: a finish sound already playing is left to end, not
        // restarted.
        if (!food_finish.isPlaying)
        {
            food_finish.Play();
        }
    }

    public void StopFoodFinishAudio()
    {
        if (food_finish.isPlaying)
        {
            food_finish.Stop();
        }
    }


    //获得金币
    public void playGainGoldAudio()
    {
        if (!isSoundEffectOn) return;

        if (!gold.isPlaying)
        {
            gold.Play();
        }
    }

    public void StopGainGoldAudio()
    {
        if (gold.isPlaying)
        {
            gold.Stop();
        }
    }


    //引导1
    public void playGuide1Audio()
    {
        // The guide sounds follow the same pattern: muted by isSoundEffectOn, and never restarted
        // while playing.
        if (!isSoundEffectOn) return;

        if (!guide1.isPlaying)
        {
            guide1.Play();
        }
    }

    public void StopGuide1Audio()
    {
        if (guide1.isPlaying)
        {
            guide1.Stop();
        }
    }

    //引导2
    public void playGuide2Audio()
    {
        if (!isSoundEffectOn) return;

        if (!guide2.isPlaying)
        {
            guide2.Play();
        }
    }

    public void StopGuide2Audio()
    {
        if (guide2.isPlaying)
        {
            guide2.Stop();
        }
    }


    //引导3
    public void playGuide3Audio()
    {
        if (!isSoundEffectOn) return;

        if (!guide3.isPlaying)
        {
            guide3.Play();
        }
    }

    public void StopGuide3Audio()
    {
        if (guide3.isPlaying)
        {
            guide3.Stop();
        }
    }

    //引导4
    public void playGuide4Audio()
    {
        if (!isSoundEffectOn) return;

        if (!guide4.isPlaying)
        {
            guide4.Play();
        }
    }

    public void StopGuide4Audio()
    {
        if (guide4.isPlaying)
        {
            guide4.Stop();
        }
    }

    //引导5
    public void playGuide5Audio()
    {
        if (!isSoundEffectOn) return;

        if (!guide5.isPlaying)
        {
            guide5.Play();
        }
    }

    public void StopGuide5Audio()
    {
        if (guide5.isPlaying)
        {
            guide5.Stop();
        }
    }


    //引导6
    public void playGuide6Audio()
    {
        if (!isSoundEffectOn) return;

        if (!guide6.isPlaying)
        {
            guide6.Play();
        }
    }

    public void StopGuide6Audio()
    {
        if (guide6.isPlaying)
        {
            guide6.Stop();
        }
    }


    //引导7
    public void playGuide7Audio()
    {
        if (!isSoundEffectOn) return;

        if (!guide7.isPlaying)
        {
            guide7.Play();
        }
    }

    /// <summary>
    /// As with the other stop methods, the mute flag is not checked, so the last guide clip can be
    /// stopped at any time.
    /// </summary>
    public void StopGuide7Audio()
    {
        if (guide7.isPlaying)
        {
            guide7.Stop();
        }
    }
}
