/*
 * Shows and toggles the sound setting. The "Sound" preference is the sprite index, and each click
 * moves to the next sprite, wrapping to 0 after the last. Index 0 pauses the menu music, and any
 * other index plays it.
 */
using UnityEngine;

public class SoundSprite : MonoBehaviour
{

    int spriteId;
    public Sprite[] sounds;
	
	void OnEnable()
    {
        spriteId = PlayerPrefs.GetInt("Sound");
        SetSprite();
    }

    void OnMouseDown()
    {
        spriteId += 1;
        if (spriteId >= sounds.Length)
        {
            spriteId = 0;
        }
        SetSprite();
    }

    void SetSprite()
    {
        this.transform.GetComponent<SpriteRenderer>().sprite = sounds[spriteId];
        PlayerPrefs.SetInt("Sound", spriteId);

        if (spriteId == 0)
        {

            if (AudioManager.instance.menubgSound.isPlaying)
            {
                AudioManager.instance.menubgSound.Pause();
            }
        }

        else
        {
            if (!AudioManager.instance.menubgSound.isPlaying)
            {
                AudioManager.instance.menubgSound.Play();
            }
        }
    }
}
