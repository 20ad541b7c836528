// Stand-in for tk2d (2D Toolkit): sprites and text meshes as plain components that hold what
// src/ sets and reads; nothing is drawn.
using UnityEngine;

public class tk2dSpriteDefinition { public string name; }

public class tk2dSprite : Component
{
	public Color color = Color.white;
	public tk2dSpriteDefinition CurrentSprite = new tk2dSpriteDefinition();
	public void SetSprite(string name) => CurrentSprite = new tk2dSpriteDefinition { name = name };
}

public class tk2dTextMesh : Component
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dSpriteAnimator : Component { }
public class tk2dAnimatedSprite : Component { }
