/*
 * Hands out increasing integer ids, starting at 0, that tag asynchronous media requests.
 */
using UnityEngine;
using com.drarivel.medialist;

namespace com.drarivel.medialist
{
	public static class CallID {
		private static int id = 0;
		
		public static int get() {
			return id++;
		}
	}
}
