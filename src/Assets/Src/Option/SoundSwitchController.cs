/*
 * At Start the saved sound flag picks the button sprite, 0 for on and 1 for off, and sets all
 * three volumes to 1 or 0; each tap applies the opposite state, flips the flag and saves.
 */
using UnityEngine;

public class SoundSwitchController : MonoBehaviour
{
    /// <summary>
    /// サウンドの使用設定
    /// </summary>
    void Start()
    {
        GameManager gm = GameManager.sharedInstance;

        if (gm.uData.IsEnableSound)
        {
            GetComponent<ExtendButton>().SwitchSprite(0);

            SoundManager.Instance.VolumeBGM1 = 1;
            SoundManager.Instance.VolumeBGM2 = 1;
            SoundManager.Instance.VolumeSE = 1;
        }
        else
        {
            GetComponent<ExtendButton>().SwitchSprite(1);

            SoundManager.Instance.VolumeBGM1 = 0;
            SoundManager.Instance.VolumeBGM2 = 0;
            SoundManager.Instance.VolumeSE = 0; 
        } 
    }

    public void OnTapSoundSwitch()
    {
        GameManager gm = GameManager.sharedInstance;

        // Branches on the old value; the flag is inverted only afterwards.
        if (gm.uData.IsEnableSound)
        {
			GetComponent<ExtendButton>().SwitchSprite(1);

			SoundManager.Instance.VolumeBGM1 = 0;
			SoundManager.Instance.VolumeBGM2 = 0;
			SoundManager.Instance.VolumeSE = 0;
        }
        else
        {
			GetComponent<ExtendButton>().SwitchSprite(0);

			SoundManager.Instance.VolumeBGM1 = 1;
			SoundManager.Instance.VolumeBGM2 = 1;
			SoundManager.Instance.VolumeSE = 1;
        }

        gm.uData.IsEnableSound = !gm.uData.IsEnableSound;
        // Saving right away keeps the choice for the next launch.
        DataManager.SaveData(); 
    }
}
