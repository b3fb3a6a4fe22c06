/*
 * Floats a thought bubble at a fixed offset from parent, facing down, fading over about 3 seconds
 * after each sprite change, and now and then plays a clip chosen by the cloud index. Playback
 * shares the Anthill's voice cap: a slot is taken when a clip starts and released one second
 * later.
 */
using UnityEngine;

public class CloudThought : MonoBehaviour {
	public Transform parent;
	private SpriteRenderer spriteRenderer;
	public Sprite[] cloudSprites;
    private Anthill anthill;
    public AudioClip[] farmVoices;
    public AudioClip[] idleVoices;
    public AudioClip[] enemyVoices;
    public AudioClip[] alarmVoices;
    private AudioSource aud;
    private int state;
    private float alpha = 1f;
    private float roarCD = 5f;
    /// <summary>
    /// Countdown after a clip starts; Update calls checkRemoveSound only while it is positive, so
    /// the slot is released once, on the frame it drops below zero.
    /// </summary>
    private float removeSound = -1f;






	// Use this for initialization
	void Start() {
        anthill = GameObject.Find("Anthill").GetComponent<Anthill>();
        InitRoar();
        aud = GetComponent<AudioSource>();
        alpha = 1f;
        spriteRenderer = GetComponent<SpriteRenderer>();
	}

    private void checkRemoveSound()
    {
        removeSound -= Time.deltaTime;
        if(removeSound < 0f)
        {
            anthill.removeSound();
        }
    }
	
	// Update is called once per frame
	void Update() {
        if (removeSound > 0f)
        {
            checkRemoveSound();
        }
        roarCD -= Time.deltaTime;
        if (roarCD < 0f)
        {
            Roar(state);
        }
        if (alpha > 0f)
        {
            alpha -= Time.deltaTime / 3;
        }
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
        transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		transform.position = parent.position + new Vector3(1, 0, 1);
	}

    public void setSprite(int cloud) {
        // An order cloud (1) has a 40% chance to roar within 0.3 seconds; alpha resets only when
        // the sprite actually changes.
        if (cloud == 1 && Random.Range(0f, 1f) < 0.4f)
        {
            roarCD = Random.Range(0f, 0.3f);
        }
        state = cloud;
        if (spriteRenderer.sprite != cloudSprites[cloud])
        {
            alpha = 1f;
        }
        spriteRenderer.sprite = cloudSprites[cloud];
    }

    private void InitRoar()
    {
        // Next roar in 30 to 180 seconds; Roar resets this even when the voice cap blocks
        // playback, so a blocked roar is skipped.
        roarCD = Random.Range(30f, 180f);
    }

    private void Roar(int state)
    {
        if (anthill.checkVoice())
        {
            // A clip still playing is cut by the new one, which keeps its voice slot.
            if (removeSound <= 0f)
            {
                anthill.addSound();
            }
            aud.clip = getRoar(state);
            aud.Play();
            removeSound = 1f;
        }
        InitRoar();
    }

    private AudioClip getRoar(int state)
    {
        switch (state)
        {
            case 2:
            case 3:
            case 4:
                return farmVoices[Random.Range(0, farmVoices.Length)];
            case 6:
                return enemyVoices[Random.Range(0, enemyVoices.Length)];
            case 1:
                return alarmVoices[Random.Range(0, alarmVoices.Length)];
            case 5:
                return idleVoices[Random.Range(0, idleVoices.Length)];
        }
        return null;
    }
}
