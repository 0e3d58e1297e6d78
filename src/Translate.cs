using System.Runtime.InteropServices;

namespace ExpressionEvaluator
{
	/// <summary>
	/// delegate for resource ID translation via external .Translate(int resID, string strValue) = string method
	/// </summary>
	/// <param name="lResourceID">string resource ID to translate</param>
	/// <param name="strValue">returned string value</param>
	[ComVisible(false)]
	public delegate void Translate(int lResourceID, ref string strValue);
}
