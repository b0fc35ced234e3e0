/*
 * Turns a single sprite into a tiled field of copies centred on its object and registers every
 * copy with MjTextureController. The field reaches x tiles out in each horizontal direction and y
 * tiles out in each vertical direction. It first builds one template object, then loops over the
 * quadrant with offsets from 0 to x and 0 to y, adding mirrored copies so that each cell from -x
 * to x and from -y to y is filled. When both x and y are 0, nothing is created.
 */
using UnityEngine;

[RequireComponent (typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour 
{
	SpriteRenderer sprite;
	public int x;
	public int y;
	
	void Awake () 
	{
		MjTextureController mjRender = GetComponent<MjTextureController> ();
		if(x == 0 && y == 0)
			return;
		sprite = GetComponent<SpriteRenderer> ();
		// The sprite's world bounds are divided by the object's scale to give the tile step. Every
		// tile offset is a multiple of this step.
		Vector2 spriteSize = new Vector2(
			sprite.bounds.size.x/ transform.localScale.x, 
			sprite.bounds.size.y/ transform.localScale.y);

		// A template for the tiles. It is registered with the controller, is never destroyed, and
		// at the end is parented here at the centre position.
		GameObject spawn = new GameObject ();
		SpriteRenderer spawnSprite = spawn.AddComponent<SpriteRenderer> ();
		spawn.transform.position = transform.position;
		spawnSprite.sprite = sprite.sprite;
		mjRender.wallrenderers.Add (spawnSprite);
		spawnSprite.sortingOrder = sprite.sortingOrder;
		
		for (int i = 0; i <= x; i++) 
		{
			for (int j = 0; j <= y; j++) 
			{
				GameObject tile = Instantiate(spawn);
				tile.transform.position = transform.position + new Vector3(spriteSize.x * i, spriteSize.y * j, 0);
				// Assigning the parent after the position keeps the world position already set.
				tile.transform.parent = transform;
				SpriteRenderer tileSprite = tile.GetComponent<SpriteRenderer>();
				mjRender.wallrenderers.Add (tileSprite);
				tileSprite.sortingOrder = sprite.sortingOrder;

				// The mirrors place one tile in each other quadrant without repeating an axis.
				// With x=1 and y=1, the loop produces 9 tiles (a 3x3 grid) besides the template.
				if(i > 0 && j > 0)
				{
					GameObject mirror = Instantiate(spawn);
					mirror.transform.position = transform.position + new Vector3(spriteSize.x * -1 * i, spriteSize.y * -1 * j, 0);
					mirror.transform.parent = transform;
					SpriteRenderer mirrorSprite = mirror.GetComponent<SpriteRenderer>();
					mjRender.wallrenderers.Add (mirrorSprite);
					mirrorSprite.sortingOrder = sprite.sortingOrder;
				}

				if(i > 0)
				{
					GameObject mirror = Instantiate(spawn);
					mirror.transform.position = transform.position + new Vector3(spriteSize.x * -1 * i, spriteSize.y * j, 0);
					mirror.transform.parent = transform;
					SpriteRenderer mirrorSprite = mirror.GetComponent<SpriteRenderer>();
					mjRender.wallrenderers.Add (mirrorSprite);
					mirrorSprite.sortingOrder = sprite.sortingOrder;
				}

				if(j > 0)
				{
					GameObject mirror = Instantiate(spawn);
					mirror.transform.position = transform.position + new Vector3(spriteSize.x * i, spriteSize.y * -1 * j, 0);
					mirror.transform.parent = transform;
					SpriteRenderer mirrorSprite = mirror.GetComponent<SpriteRenderer>();
					mjRender.wallrenderers.Add (mirrorSprite);
					mirrorSprite.sortingOrder = sprite.sortingOrder;
				}

			}
		}
		
		spawn.transform.parent = transform;
		// Hides the original sprite so that only the tiles are drawn.
		sprite.enabled = false;
	}
}
