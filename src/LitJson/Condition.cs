/*
 * Names positions in JSON: in an array, in an object, a property or a value.
 */
namespace LitJson
{
	// LitJson.Condition
	enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
