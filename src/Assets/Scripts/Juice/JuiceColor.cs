/*
 * Execute recolors the assigned Image with the color of a random ColorType. Without an Image it
 * still picks a color but changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class JuiceColor : Juice
{
	public Image sprite;
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	public override void Execute()
	{
		var randomColorType = Utility.RandomEnum<ColorType>();

		if (sprite != null)
		{
			sprite.color = ColorDataConst.ColorForType(randomColorType);
		}
	}
}
