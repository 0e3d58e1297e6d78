using System;
using System.Runtime.InteropServices;

namespace ExpressionEvaluator
{
	/// <summary>
	/// Standalone Math Expression Evaluator
	/// </summary>
	[ComVisible(true)]
	[Guid(Eval.InterfaceId)]
	public interface IEval
	{
		/// <summary>
		/// evaluate an ANSI compliant math expression
		/// </summary>
		/// <param name="strExpression">math expression to evaluate</param>
		/// <returns>numerical value of expression, throws exception if expression is not valid</returns>
		double Evaluate(string strExpression);

		/// <summary>
		/// drop all of the assigned variables
		/// </summary>
		void ClearVariables();

		/// <summary>
		/// explicit assignment of a numerical value to a variable name
		/// </summary>
		/// <param name="strVariableName">name of a variable in an expression</param>
		/// <param name="dValue">value of a variable in an expression</param>
		void SetVariable( string strVariableName, double dValue );
	}
}
