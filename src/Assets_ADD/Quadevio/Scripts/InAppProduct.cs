/*
 * Holds one purchasable product's fixed data, all set through the constructor: its number, name
 * and description literals, price text, icon and is_managed flag.
 */
using System;

[Serializable]
public class InAppProduct
{
	public int id;
	public string name_id;
	public string name_literal;
	public string desc_literal;
	public string price;
	public string icon;
	public bool is_managed;

	public InAppProduct(int id, string name_id, string name_literal, string desc_literal, string price, string icon, bool is_managed)
	{
		this.id = id;
		this.name_id = name_id;
		this.name_literal = name_literal;
		this.desc_literal = desc_literal;
		this.price = price;
		this.icon = icon;
		this.is_managed = is_managed;
	}
}
