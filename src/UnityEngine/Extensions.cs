/*
 * Extension helpers for integer formatting and counted loops, list shuffling, random points and
 * Gaussian samples, and reading a popup list's selection as an enum. They also set chosen axes of
 * a transform's position or rotation from a letter mask, and reorder vector components by letters.
 */
using UnityEngine;
using System.Reflection;
using System;

namespace UnityEngine{
	public static class Extensions {

		public static string GetStringFromInt(this int i)
		{
			return Util.GetStringFromInt(i);
		}

		// Returns a shuffled copy; the list itself keeps its order.
		public static System.Collections.Generic.List<T> Shuffle<T>(this System.Collections.Generic.List<T> list)
		{
			var shuffled = new System.Collections.Generic.List<T>(list);
			// A Fisher–Yates shuffle: walking down from the end, each slot swaps with a random
			// slot at or below it. The int form of Random.Range excludes its upper bound, so
			// passing i + 1 lets j equal i.
			for (int i = shuffled.Count - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T t = shuffled[i];
				shuffled[i] = shuffled[j];
				shuffled[j] = t;
			}
			return shuffled;
		}

		public static void Times(this int i, Action<int> action)
		{
			// Calls action with 0 through i - 1, so a zero or negative count calls nothing.
			for (int j = 0; j < i; j++)
			{
				action(j);
			}
		}

		/// <summary>
		/// Gets a random Vector3 point within a given bounds.
		/// </summary>
		public static Vector3 randomPoint(this Bounds b){
			// Each axis gets a random fraction between -1 and 1 of the half-size, added to the
			// center.
			return b.center + Vector3.Scale (b.extents, new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)));
		}

		public static T ToEnum<T>(this UIPopupList list){
			// Returns the selected value's position in items cast to T, so item order must match
			// the enum's numbering; a value missing from the list gives -1.
			System.Object i = list.items.IndexOf (list.value);
			return (T)i;
		}

		// masked value function group
		public static void maskedSetPosition (this Transform t, string maskString, Vector3 position) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.position;
			if (maskString.Contains("x")) {newpos.x = position.x;}
			if (maskString.Contains("y")) {newpos.y = position.y;}
			if (maskString.Contains("z")) {newpos.z = position.z;}

			t.position = newpos;
		}
		public static void maskedSetPosition (this Transform t, string maskString, float x, float y, float z) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.position;
			if (maskString.Contains("x")) {newpos.x = x;}
			if (maskString.Contains("y")) {newpos.y = y;}
			if (maskString.Contains("z")) {newpos.z = z;}

			t.position = newpos;
		}
		/// <summary>
		/// The single value goes to every masked axis: "yz" with 5 sets both y and z to 5.
		/// </summary>
		public static void maskedSetPosition (this Transform t, string maskString, float x) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.position;
			if (maskString.Contains("x")) {newpos.x = x;}
			if (maskString.Contains("y")) {newpos.y = x;}
			if (maskString.Contains("z")) {newpos.z = x;}

			t.position = newpos;
		}
		public static void maskedSetLocalPosition (this Transform t, string maskString, Vector3 position) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.localPosition;
			if (maskString.Contains("x")) {newpos.x = position.x;}
			if (maskString.Contains("y")) {newpos.y = position.y;}
			if (maskString.Contains("z")) {newpos.z = position.z;}

			t.localPosition = newpos;
		}
		/// <summary>
		/// The same masking, applied to the local Euler angles in degrees.
		/// </summary>
		public static void maskedSetLocalEuler (this Transform t, string maskString, Vector3 position) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.localEulerAngles;
			if (maskString.Contains("x")) {newpos.x = position.x;}
			if (maskString.Contains("y")) {newpos.y = position.y;}
			if (maskString.Contains("z")) {newpos.z = position.z;}

			t.localEulerAngles = newpos;
		}
		public static void maskedSetLocalEuler (this Transform t, string maskString, float x, float y, float z) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.localEulerAngles;
			if (maskString.Contains("x")) {newpos.x = x;}
			if (maskString.Contains("y")) {newpos.y = y;}
			if (maskString.Contains("z")) {newpos.z = z;}

			t.localEulerAngles = newpos;
		}
		public static void maskedSetLocalEuler (this Transform t, string maskString, float x) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.localEulerAngles;
			if (maskString.Contains("x")) {newpos.x = x;}
			if (maskString.Contains("y")) {newpos.y = x;}
			if (maskString.Contains("z")) {newpos.z = x;}

			t.localEulerAngles = newpos;
		}
		public static void maskedSetLocalPosition (this Transform t, string maskString, float x) {
			maskString = maskString.ToLower ();

			Vector3 newpos = t.localPosition;
			if (maskString.Contains("x")) {newpos.x = x;}
			if (maskString.Contains("y")) {newpos.y = x;}
			if (maskString.Contains("z")) {newpos.z = x;}

			t.localPosition = newpos;
		}

		// Swizzles are cool but just cover the three dimensions, this is for when people get tricky
		public static Vector3 swizzle(this Vector3 v3, string swizzleString) {
			swizzleString = swizzleString.ToLower ();

			FieldInfo x = typeof(Vector3).GetField (swizzleString [0].ToString ());
			FieldInfo y = typeof(Vector3).GetField (swizzleString [1].ToString ());
			FieldInfo z = typeof(Vector3).GetField (swizzleString [2].ToString ());

			float xProp = (float)x.GetValue(v3);
			float yProp = (float)y.GetValue(v3);
			float zProp = (float)z.GetValue(v3);

			return new Vector3 (xProp, yProp, zProp);
		}

		/// <summary>
		/// The Marsaglia polar method. It draws points in the square until one lands strictly
		/// inside the unit circle, turns v1 into a standard normal sample, then scales that sample
		/// by variance and shifts it by mean.
		/// </summary>
		public static float GaussianRandom (float mean, float variance)
		{
			float v1, v2, s;
			do {
				v1 = 2.0f * Random.value - 1.0f;
				v2 = 2.0f * Random.value - 1.0f;
				s = v1 * v1 + v2 * v2;
			} while (s >= 1.0f);
			float std = Mathf.Sqrt (-2.0f * Mathf.Log (s) / s);
			return mean + v1 * std * variance;
		}
	
	}
}
