/*
 * Pairs an IAPItem with its ID, its Apple and Google store keys and its Unity Purchasing product
 * type, all set through the constructor.
 */
using UnityEngine.Purchasing;

public class IAPDefinition {
	public IAPItem Item;
	public string ID;
	public string KeyApple;
	public string KeyGoogle;
	public ProductType Type;
	public IAPDefinition (IAPItem item, string id, string keyApple, string keyGoogle, ProductType type) {
		Item = item;
		ID = id;
		KeyApple = keyApple;
		KeyGoogle = keyGoogle;
		Type = type;
	}
}
