/*
 * Keeps returned objects on a stack and hands the most recently returned one out again, calling
 * the creation function only when the stack is empty.
 */
using System.Collections.Generic;

namespace Dortanor.Aid
{
	/// <summary>
	/// 简易池
	/// </summary>
	public class DortanorEasyPool<T>
	{
		private System.Func<T> creatFunc;
		private Stack<T> list = new Stack<T>();

		public DortanorEasyPool(System.Func<T> creatFunc)
		{
			this.creatFunc = creatFunc;
		}

		public Stack<T> Data
		{
			get
			{
				return list;
			}
		}

		public T ShowItem()
		{
			T t;
			if (list.Count > 0)
			{
				t = list.Pop();
			}
			else
			{
				t = creatFunc();
			}
			return t;
		}

		public void HideItem(T t)
		{
			// Nothing guards against duplicates, so an item returned twice can be handed out
			// twice.
			list.Push(t);
		}
	}
}
