// Stand-in for the PlayStation Mobile SDK (PSM): the vector types the game uses.
namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X, Y;
		public Vector2(float x, float y) { X = x; Y = y; }
	}

	public struct Vector4
	{
		public float X, Y, Z, W;
		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
		public float R { get => X; set => X = value; }
		public float G { get => Y; set => Y = value; }
		public float B { get => Z; set => Z = value; }
		public float A { get => W; set => W = value; }
	}
}

// GameEngine2D keeps its own integer vector
namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public struct Vector2i
	{
		public int X, Y;
		public Vector2i(int x, int y) { X = x; Y = y; }
	}
}
