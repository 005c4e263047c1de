// Stand-in for the PlayStation Mobile SDK (PSM): GameEngine2D scene graph (state only, no drawing).
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public class TextureInfo : IDisposable
	{
		public TextureInfo(Texture2D texture) : this(texture, new Vector2i(1, 1)) { }
		public TextureInfo(Texture2D texture, Vector2i numTiles) { Texture = texture; NumTiles = numTiles; }
		public Texture2D Texture { get; }
		public Vector2i NumTiles { get; }
		public bool Disposed { get; private set; }
		public void Dispose() { if (!Disposed) { Disposed = true; Texture?.Dispose(); } }
		internal Vector2i TileSize => Texture == null ? default
			: new Vector2i(Texture.Width / System.Math.Max(1, NumTiles.X), Texture.Height / System.Math.Max(1, NumTiles.Y));
	}

	public static class TRS
	{
		public static class Local
		{
			public static readonly Vector2 TopLeft = new Vector2(0f, 1f);
			public static readonly Vector2 Center = new Vector2(0.5f, 0.5f);
		}
	}

	public static class Math
	{
		public static float Deg2Rad(float deg) => deg * (float)System.Math.PI / 180f;
	}

	public enum BlendMode { Normal }

	public class FontMap : IDisposable
	{
		/// <summary>
		/// The font and size are ignored here and no glyph texture is built, unlike GameEngine2D,
		/// which draws the characters into a texture.
		/// </summary>
		public FontMap(Font font, int fontsize) { }
		public void Dispose() { }
	}
}

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	using Sce.PlayStation.HighLevel.GameEngine2D.Base;

	public class Node
	{
		internal readonly List<Node> Children = new List<Node>();
		internal int Order;

		public Node Parent { get; private set; }
		public Vector2 Position { get; set; }
		public Vector2 Scale { get; set; } = new Vector2(1f, 1f);
		public float Angle { get; set; }
		public bool Visible { get; set; } = true;

		// Children stay ordered by z (order); equal z keep their insertion order.
		public void AddChild(Node child, int order)
		{
			if (child == null) throw new ArgumentNullException(nameof(child));
			if (child.Parent != null) throw new InvalidOperationException("AddChild: the node already has a parent");
			int i = Children.Count;
			while (i > 0 && Children[i - 1].Order > order) i--;
			child.Order = order;
			child.Parent = this;
			Children.Insert(i, child);
		}

		/// <summary>
		/// doCleanup is ignored in this stub, unlike GameEngine2D, where true also cleans up the
		/// child's actions and scheduled updates.
		/// </summary>
		public void RemoveChild(Node child, bool doCleanup)
		{
			if (child != null && child.Parent == this && Children.Remove(child)) child.Parent = null;
		}

		public void Rotate(float angle) { Angle += angle; }
	}

	public class Scene : Node { }

	public class SpriteTile : Node
	{
		public Vector4 Color = new Vector4(1f, 1f, 1f, 1f);
		internal Vector2 Pivot;
		public TextureInfo TextureInfo { get; set; }
		public Vector2i TileIndex2D { get; set; }
		public BlendMode BlendMode { get; set; }
		public void CenterSprite(Vector2 pivot) { Pivot = pivot; }
		public Vector2 CalcSizeInPixels()
		{
			var t = TextureInfo?.TileSize ?? default;
			return new Vector2(t.X, t.Y);
		}
	}

	public class SpriteList : Node
	{
		public Vector4 Color = new Vector4(1f, 1f, 1f, 1f);
		internal readonly TextureInfo TextureInfo;
		public SpriteList(TextureInfo ti) { TextureInfo = ti; }
	}

	public class Label : Node
	{
		public Vector4 Color = new Vector4(1f, 1f, 1f, 1f);
		public string Text { get; set; }
		public FontMap FontMap { get; set; }
	}

	public class Director
	{
		Director() { }
		public static Director Instance { get; private set; }
		internal Scene CurrentScene;
		internal GraphicsContext GL;
		// Without a context the director makes its own, and the device has room for one only.
		public static void Initialize(GraphicsContext context = null) { Instance ??= new Director { GL = context ?? new GraphicsContext() }; }
		public void RunWithScene(Scene scene, bool manualUpdate) { CurrentScene = scene; }
		/// <summary>
		/// Update does nothing in this stub, unlike GameEngine2D, where it advances scheduled
		/// updates and running actions.
		/// </summary>
		public void Update() { }
		public void Render() { }
	}
}
