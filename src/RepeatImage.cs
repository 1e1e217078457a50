using UnityEngine;

/// <summary>
/// Attached to a plane with a repeating texture duplicates sprite in "Y" axis to 
/// fill "look" of repeating background.
/// Original sprite is disable and his duplicates are created to fill screen. Created
/// sprites become duplicates of original sprite.
/// We repeat sprite in "Y" axis only because we want see persistent horizon line.
/// This line is in visual instersection Camera.y position and have Y=0.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class RepeatImage : MonoBehaviour {

    private SpriteRenderer sprite;

    void Awake() {
        // get original sprite renderer
        sprite = GetComponent<SpriteRenderer>();

        // calc visible sprite height
        Vector2 spriteSize = new Vector2(
            sprite.bounds.size.x / transform.localScale.x,
            sprite.bounds.size.y / transform.localScale.y
       );

        // create object repeat items
        GameObject duplicate = new GameObject();
        SpriteRenderer duplicateRenderer = duplicate.AddComponent<SpriteRenderer>();
        duplicate.transform.position = transform.position;
        duplicateRenderer.sprite = sprite.sprite;

        // The copy count comes from the rounded world height: 4.4 rounds to 4, which gives copies
        // at i = 1..3 above.
        for (int i = 1; i < Mathf.Round(sprite.bounds.size.y); i++)
        {
            GameObject sprite_Repeat = (GameObject)Instantiate(duplicate);
            sprite_Repeat.transform.position = transform.position + new Vector3(0f, spriteSize.y,0f) * i;
            sprite_Repeat.transform.parent = transform;
        }

        // The template stays at the original position as slot 0 and also becomes a child.
        duplicate.transform.parent = transform;
        // Only the copies draw; the original renderer is hidden.
        sprite.enabled = false;
    }
}
