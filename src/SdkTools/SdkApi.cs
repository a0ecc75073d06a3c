/*
 * Declares SdkApi as an empty class in the SdkTools namespace.
 */
using UnityEngine;


namespace SdkTools {
	public class SdkApi {
	
	}

}
