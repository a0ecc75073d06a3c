// Msdk.QQVersion
namespace Msdk {
	public enum QQVersion
	{
		/// <summary>
		/// 0 means not installed, and the version steps start at 1.
		/// </summary>
		kQQUninstall = 0,

		kQQVersion3_0 = 1,
		kQQVersion4_0 = 2,
		kQQVersion4_2_1 = 3,
		kQQVersion4_5 = 4,
		kQQVersion4_6 = 5,
		kQQVersion4_7 = 6
	}
}
