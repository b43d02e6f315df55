// Stand-in for SimpleSpritePacker's SPSpriteInfo, from the Simple Sprite Packer editor extension.
namespace SimpleSpritePacker
{
	/// <summary>
	/// Empty here; the real class holds the packer's data for one sprite.
	/// </summary>
	[System.Serializable]
	public class SPSpriteInfo
	{
	}
}
