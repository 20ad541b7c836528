/*
 * Steps a SpriteRenderer through the sprite array, one sprite per changeSpriteDelay seconds of
 * unscaled time, so it keeps animating while Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour
{
    [Header("Cache")]
    public SpriteRenderer spriteRenderer;

    [Header("Values")]
    public Sprite[] sprites;
    public float changeSpriteDelay;

    [Header("View")]
    public int index;
    public float timer;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        timer += Time.unscaledDeltaTime;
        if(timer >= changeSpriteDelay)
        {
            // The index advances before the sprite is set, so starting from 0 the first sprite
            // shown is element 1, and reaching Length wraps back to 0.
            index += 1;
            if(index >= sprites.Length)
            {
                index = 0;
            }
            spriteRenderer.sprite = sprites[index];
            timer = 0f;
        }
    }
}
