/*
 * An Exception that carries only a message.
 */
using System;

namespace Lorroren.Http
{
	public class LorrorenHttpException : Exception
	{
		public LorrorenHttpException(string message) : base(message)
		{
		}
	}
}
