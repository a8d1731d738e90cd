/*
 * Tags a GameObject with a ColorType, which swatches read to learn their color.
 */
using UnityEngine;

public class ImageColorType : MonoBehaviour
{
	public ColorType color;
}
