/*
 * Holds each pupil's drawing data: clothing, hair, body and presentation, plus the random colour
 * pickers that fill it. The first constructor draws shirt, pants and hair colours at random. The
 * other two take colours from the caller; the goth-style one gives a magenta or black undershirt
 * and a black alpha. GothHair and ExpressiveHair are public so that callers can pick a hair colour
 * and pass it in.
 */
using UnityEngine;

public struct ChildMeshData
{
		public Color shirtColor;
		public Color pantsColor;
		public Color undershirtColor;
		public bool isFat;
		public int decal;
		public int hair;
		public Color hairColor;
		public Color alpha;
		public Gender presentation;

		/// <summary>
		/// A struct constructor must assign every field before it returns, so any new field needs
		/// an assignment in all three constructors.
		/// </summary>
		public ChildMeshData (bool isFat, int decal, int hair, Gender presentation)
		{
				this.shirtColor = Util.RandomColor ();
				this.pantsColor = Pants ();
				this.isFat = isFat;
				this.decal = decal;
				this.hair = hair;
				this.hairColor = HairColor ();
				this.presentation = presentation;
				// Random.Range(0f, 1f) > .5f gives roughly even odds of a white undershirt or one
				// that matches the shirt.
				this.undershirtColor = (UnityEngine.Random.Range (0f, 1f) > .5f) ? Color.white : shirtColor;
				this.alpha = standardAlpha;
		}

		public ChildMeshData (Color shirtColor, Color pantsColor, Color hairColor, bool isFat, int decal, int hair, Gender presentation, bool isGoth)
		{
				this.shirtColor = shirtColor;
				this.pantsColor = pantsColor;
				this.hairColor = hairColor;
				this.isFat = isFat;
				this.decal = decal;
				this.hair = hair;
				this.presentation = presentation;
				this.undershirtColor = (UnityEngine.Random.Range (0f, 1f) > .5f) ? Color.magenta : Color.black;
				this.alpha = (Color.black);
		}

		public ChildMeshData (Color shirtColor, Color pantsColor, Color hairColor, bool isFat, int decal, int hair, Gender presentation)
		{
				this.shirtColor = shirtColor;
				this.pantsColor = pantsColor;
				this.hairColor = hairColor;
				this.isFat = isFat;
				this.decal = decal;
				this.hair = hair;
				this.presentation = presentation;
				this.undershirtColor = (UnityEngine.Random.Range (0f, 1f) > .5f) ? Color.white : shirtColor;
				this.alpha = standardAlpha;
		}

		private static Color purple = new Color (0.478f, 0.149f, 0.588f);
		private static Color pink = new Color (0.812f, 0.165f, 0.424f);
		private static Color green = new Color (0.035f, 0.529f, 0.443f);
		private static Color red = new Color (0.659f, 0.043f, 0.071f);
		private static Color cyan = new Color (0.0f, 0.718f, 0.753f);
		private static Color standardAlpha = new Color(0.514f,.514f,.514f);

		private static Color Pants ()
		{
				// The int overload excludes 10, so choice runs 0–9. Values 5–9 (50%) give a colour
				// with no red, 3–4 (20%) give black, and 0–2 (30%) give a khaki range.
				int choice = UnityEngine.Random.Range (0, 10);
				if (choice >= 5) {
						//green jeans
						return new Color (0, UnityEngine.Random.Range (0f, 0.6f), UnityEngine.Random.Range (0.5f, 0.75f));
				} else if (choice >= 3) {
						//dark jeans
						return new Color (0, 0, 0);
				} else {
						//khakis
						return new Color (UnityEngine.Random.Range (0.75f, 1f), 0.75f, UnityEngine.Random.Range (0, 0.25f));
				}
		}

		private static Color HairColor ()
		{
				// With choice 0–9, the darkest colour comes up 50% of the time, each of the two
				// middle shades 10%, and values 0–2 give the lightest colour 30% of the time.
				int choice = UnityEngine.Random.Range (0, 10);
				if (choice >= 5) {
						// dark dark brown
						return new Color (0.1f, 0.1f, 0.1f);
				} else if (choice == 4) {
						//dark brown
						return new Color (0.173f, 0.133f, 0.169f);
				} else if (choice == 3) {
						//light hair
						return new Color (0.231f, 0.188f, 0.141f);
				} else {
						//ginger
						return new Color (0.722f, 0.592f, 0.471f);
				}
		}

		public static Color GothHair ()
		{
				// With choice 0–9, values 6–9 give black 40% of the time, 2–5 each give one tinted
				// colour at 10%, and 0–1 give green at 20%.
				int choice = UnityEngine.Random.Range (0, 10);
				if (choice >= 6) {
						//black
						return Color.black;
				} else if (choice == 5) {
						//cyan
						return cyan;
				} else if (choice == 4) {
						//pink
						return pink;
				} else if (choice == 3) {
						//purple
						return purple;
				} else if (choice == 2) {
						//Red
						return red;
				} else {
						// Green
						return green;
				}
		}

		public static Color ExpressiveHair ()
		{
				// Range(0, 6) yields 0–5, so cyan, purple, green and pink each come up one time in
				// six. Red takes both 0 and 1, so it comes up two times in six.
				int choice = UnityEngine.Random.Range (0, 6);
				if (choice == 5) {
						//cyan
						return cyan;
				} else if (choice == 4) {
						//purple
						return purple;
				} else if (choice == 3) {
						//Green
						return green;
				} else if (choice == 2) {
						//pink
						return pink;
				} else {
						// red
						return red;
				}
		}
}
