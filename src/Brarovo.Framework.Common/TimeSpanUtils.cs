/*
 * Returns the shorter or the longer of two TimeSpan values by plain comparison.
 */
using System;

namespace Brarovo.Framework.Common
{
	public static class TimeSpanUtils
	{
		public static TimeSpan Min(TimeSpan first, TimeSpan second)
		{
			// Equal inputs return second, which holds the same duration.
			return first < second ? first : second;
		}

		public static TimeSpan Max(TimeSpan first, TimeSpan second)
		{
			return first > second ? first : second;
		}
	}
}
