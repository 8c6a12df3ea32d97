/*
 * Holds a single time value, stored as a long.
 */
using UnityEngine;

namespace Data
{
	class CurrenTime
	{
		public long currentTime;
	}
}
