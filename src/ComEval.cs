using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace ExpressionEvaluator
{
	/// <summary>
	/// ANSI C# math expression evaluator object
	/// COM interface wrapper object - second generation
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(ITranslateEvents))]
	[Guid( ComEval.ClassId )]
	[ComVisible( true )]
	public class ComEval : IComEval
	{
		/// <summary>
		/// COM identity of this class; registered clients stop binding if it changes.
		/// </summary>
		internal const string ClassId = "A2941523-A785-4F8C-B97A-6BD001990FB9";
		internal const string InterfaceId = "44E34090-115F-4BAA-92B6-852A9800D830";
		internal const string EventsId = "043DAC2F-142A-43EC-BABA-20ECB08E8C38";

		private Eval m_Eval;

		public ComEval()
		{
			// create C#Eval engine, map its Translate event to the one it calls here
			m_Eval = new Eval();
			m_Eval.OnTranslate += new Translate(m_Eval_OnTranslate);
		}

		//--------------------------------------------
		// Event handling

		private Translate m_TranslateEvent;
        /// <summary>
        /// string translate event for localization
        /// </summary>
		public event Translate OnTranslate
		{
			// Keep the name OnTranslate: COM sinks bind by name to the ITranslateEvents method.
			add
			{
				Translate oldHandler;
				Translate newHandler;
				// Retry until no other thread has swapped the handler list between the read and
				// the exchange.
				do
				{
					oldHandler = m_TranslateEvent;
					newHandler = (Translate)System.Delegate.Combine(oldHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange<Translate>(ref m_TranslateEvent, newHandler, oldHandler) != oldHandler);
			}
			remove
			{
				Translate oldHandler;
				Translate newHandler;
				do
				{
					oldHandler = m_TranslateEvent;
					newHandler = (Translate)System.Delegate.Remove(oldHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange<Translate>(ref m_TranslateEvent, newHandler, oldHandler) != oldHandler);
			}
		}
		/// <summary>
		/// Engine messages are routed here, so COM subscribers translate both the engine's texts
		/// and this wrapper's. A throwing subscriber is swallowed by the engine's Translate helper.
		/// </summary>
		private void m_Eval_OnTranslate(int lResourceID, ref string strValue)
		{
			// forward C# event to COM event
			if (m_TranslateEvent != null)
				m_TranslateEvent(lResourceID, ref strValue);
		}

		// Helper function to translate string keys in core eval
		private string Translate(int resID, string strValue)
		{
			if (m_TranslateEvent != null)
			{
				try
				{
					// With several handlers, each receives the text the previous one left.
					m_TranslateEvent(resID, ref strValue);
				}
				catch (Exception)
				{	// Trap errors in handling Translate event gracefully
					// ignore
				}
			}
			return strValue;
		}

		/// <summary>
		/// evaluate the expression and return a result
		/// </summary>
		/// <param name="strExpression">math expression to evaluate</param>
		/// <param name="strError">descriptive error message if expression fails</param>
		/// <returns>numerical value for expression evaluation or 0</returns>
		public double Evaluate(string strExpression, ref string strError)
		{
			try
			{
				// 0 is also a valid result, so callers must test strError, which stays empty only
				// on success.
				strError = "";
				double val = m_Eval.Evaluate(strExpression);
				// catch division by zero and overflow
				if (Double.IsInfinity(val))
				{
					// Infinity comes from x/0, overflow, ^ or functions such as log(0).
					// Translations must keep %1, which is filled in after translating.
					strError = Translate(4, "Error expression '%1' result is infinity").Replace("%1", strExpression);
					return 0;
				}
				// catch square root of negative number and other invalid combinations
				if (Double.IsNaN(val))
				{
					strError = Translate(5, "Error expression '%1' result is not a number").Replace("%1", strExpression);
					return 0;
				}
				return val;
			}
			// handle both expression specific and unexpected exceptions safely
			catch (EvalException ex)
			{
				// ex.Message was already translated by the engine through the forwarded event.
				strError = Translate(2, "%1 evaluating '%2'").Replace("%1", ex.Message).Replace("%2", strExpression);
				return 0;
			}
			catch (Exception)
			{
				// Other exceptions, such as a FormatException when a number token holds two
				// separators, lose their message here.
				strError = Translate(3, "Error in expression '%1'").Replace("%1", strExpression);
				return 0;
			}
		}

        /// <summary>
        /// drop all of the assigned variables
        /// </summary>
		public void ClearVariables()
		{
			m_Eval.ClearVariables();
		}

        /// <summary>
        /// explicit assignment of a numerical value to a variable name
        /// </summary>
        /// <param name="strVariableName">name of a variable in an expression</param>
        /// <param name="dValue">value of a variable in an expression</param>
		public void SetVariable(string strVariableName, double dValue)
		{
			m_Eval.SetVariable(strVariableName, dValue);
		}
	}
}
