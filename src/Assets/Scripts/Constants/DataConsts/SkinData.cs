/*
 * Plain holder for a skin name, its SkinCategoryType and an isNew flag that defaults to false.
 */
using UnityEngine;


public class SkinData {

	public string name;
	public SkinCategoryType category;
	public bool isNew;

	public SkinData(string name, SkinCategoryType category, bool isNew = false) {
		this.name = name;
		this.category = category;
		this.isNew = isNew;
	}
}
