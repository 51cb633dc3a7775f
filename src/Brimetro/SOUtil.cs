using System;
using System.Collections.Generic;

namespace Brimetro
{
	/// <summary>
	/// This function allows you to use lambda in the IComparer interface.
	/// </summary>
	/// <typeparam name="T">The object type you're comparing</typeparam>
	public class LambdaComparer<T> : IComparer<T>
	{
		Func<T, T, int> func;

		public LambdaComparer(Func<T, T, int> comparerFunc)
		{
			func = comparerFunc;
		}

		/// <summary>
		/// Ordering comes entirely from the wrapped function; its sign decides which of x and y
		/// sorts first.
		/// </summary>
		public int Compare(T x, T y)
		{
			return func(x, y);
		}
	}

	public class SOUtil
	{

	}
}
