/*
 * Holds one product's fields as strings, even price and rate, with a static key name for each
 * field, such as "currencyId" for currencyId.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Product
{
	public static string productId = "id";
	public static string productType = "type";
	public static string productName = "name";
	public static string productCurrentId = "currencyId";
	public static string productPrice = "price";
	public static string productRate = "rate";
	public static string productExtInfo = "extInfo";
	
	public string id;
	public string type;
	public string name;
	public string currencyId;
	public string price;
	public string rate;
	public string extInfo;
}
