// Example: stands in for a COM client (VB6, a script), which cannot run here. Like such a client it
// creates one ComEval and calls Evaluate(expression, ref error) for each command-line argument.
using System;
using ExpressionEvaluator;

namespace Example
{
	class Program
	{
		static void Main(string[] args)
		{
			ComEval oEval = new ComEval();
			foreach (string strExpression in args)
			{
				string strError = "";
				double dValue = oEval.Evaluate(strExpression, ref strError);
				Console.WriteLine(strExpression + " = " + (strError == "" ? dValue.ToString() : strError));
			}
		}
	}
}
