using System;
using System.Runtime.InteropServices;

namespace ExpressionEvaluator
{
	/// <summary>
	/// Interface for COM eval object interface implementation
	/// </summary>
	[ComVisible(true)]
	[Guid(ComEval.InterfaceId)]
	public interface IComEval
	{
		/// <summary>
		/// evaluate the expression and return a result
		/// </summary>
		/// <param name="strExpression">math expression to evaluate</param>
		/// <param name="strError">descriptive error message if expression fails</param>
		/// <returns>numeric result of the math expression</returns>
		double Evaluate(string strExpression, ref string strError);

        /// <summary>
        /// drop all of the assigned variables
        /// </summary>
		void ClearVariables();

		/// <summary>
		/// explicit assignment of a numerical value to a variable name
		/// </summary>
		/// <param name="strVariableName">name of a variable in an expression</param>
		/// <param name="dValue">value of a variable in an expression</param>
		void SetVariable(string strVariableName, double dValue);
	}

	/// <summary>
	/// Interface for vb6 events implimenation
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid(Eval.EventsId)]
	public interface ITranslateEvents
	{
		/// <summary>
		/// Assigning a Translate delegate to this ID allows string localization
		/// </summary>
		/// <param name="lResourceID">ID of string resource</param>
		/// <param name="strValue">value of the string resource</param>
		void OnTranslate(int lResourceID, ref string strValue);
	}
}
