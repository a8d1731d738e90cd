/*
 * Equality helper: the same reference is equal; otherwise other must be a T and pass equals.
 */
using System;

public static class ObjectExtension
{
	public static bool TypeCheck<T>(this object self, object other, Func<T, bool> equals)
	{
		if (ReferenceEquals(self, other))
		{
			return true;
		}
		return other is T && equals((T)other);
	}
}
