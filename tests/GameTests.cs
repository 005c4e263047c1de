using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using proj_torlazo;
using Xunit;
using Buf = proj_torlazo.AppMain.st_pzl_buffer;

// The puzzle game: played to game over in both modes, and its rules through the game's own methods
public class GameTests
{
	//! Holds Down from START: the pairs pile up in column 3 until the start is blocked; returns log, save, last total
	static (string, byte[], int) PlayToGameOver(bool endless)
	{
		using var g = new Game();
		g.Boot();
		if (endless) g.Send("1 Right").Until("Title : Menu = 1");
		g.Send("1 Circle").Until("Game : Start Event ok.").Send("900 Down");
		g.Until("Game : GameOver.", 120).Until("Game : Message = GAME OVER").Send("1 Circle").Until("Game : DataSave End.").Until("Title : Menu");
		string log = g.End();
		// The last "Points +" line holds the final total, which the save must match.
		return (log, g.Save, int.Parse(Regex.Matches(log, @"Game : Points \+ \d+ = (\d+)").Last().Groups[1].Value));
	}

	[Fact]
	public void Normal_game_over_saves_the_best_score()
	{
		var (log, save, total) = PlayToGameOver(false);
		Assert.Contains("Game : Init - mode = 0 / hiscore = 0", log);
		Assert.Contains("Game : Message = START", log);
		Assert.True(total > 0);
		// The normal best score is the dword at byte 20. Endless uses the dwords at 8 and 12.
		Assert.Equal(total, BitConverter.ToInt32(save, 20));
		Assert.Equal(0, BitConverter.ToInt32(save, 8));
		Assert.Equal(1, save[160]);	// achievement 0: first play
	}

	[Fact]
	public void Endless_game_over_saves_in_its_own_bytes()
	{
		var (log, save, total) = PlayToGameOver(true);
		Assert.Contains("Game : Init - mode = 1", log);
		Assert.DoesNotContain(" / stage = ", log);	// no stage score in endless
		Assert.Equal(total, BitConverter.ToInt32(save, 8));
		Assert.InRange(BitConverter.ToInt32(save, 12), 0, 20);
		Assert.Equal(0, BitConverter.ToInt32(save, 20));
	}

	//! Tables and the blocks texture; all: every texture, number sprites, save, a silent sound driver and the game screen
	static void Setup(bool all = false)
	{
		Game.Call("init_tables");
		Game.Set("scene", new Scene());
		var tex = new TextureInfo(new Texture2D(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data/img/blocks.png")), false), new Vector2i(6, 4));
		var ti = (TextureInfo[])Game.Get("ti");
		// blocks.png is cut into 6 by 4 tiles. A plain Setup fills only slot 6 of ti.
		for (int i = 0; i < ti.Length; i++) ti[i] = (all || i == 6) ? tex : null;
		Game.Set("gmpzl_sw1", new System.Diagnostics.Stopwatch());
		if (!all) return;
		var spr = (SpriteTile[])Game.Get("spr");
		spr[290] = new SpriteTile();	// wallpaper, wave
		spr[297] = new SpriteTile();
		var s3 = (SpriteTile[])Game.Get("spr3");
		for (int i = 0; i < s3.Length; i++) s3[i] = new SpriteTile();
		Game.Set("sprlist3", new SpriteList(tex));
		// 224 bytes, the same save size the boot test checks.
		Game.Set("savedata", new SaveDataRWSystem.SaveDataRW(Path.GetTempFileName(), 224));
		Game.Set("th_snd", new SoundDriverSystem.SoundDriver("none/", 8));
		Game.Call("mainjob_game_normal_sub_init1");
	}

	//! A field from a dump ("row1/.../row7", '.' empty); its blocks get sprites when spr is set
	static Buf[][] Field(string dump, bool spr = false)
	{
		// The board is cleared first. The dump's rows 1-7 and columns 1-6 are filled, and index 0
		// is never written.
		Game.Call("gmsub_pzlbuf_init_stgbuf");
		var b = (Buf[][])Game.Get("pzl_buf");
		string[] rows = dump.Split('/');
		for (int y = 1; y <= 7; y++)
			for (int x = 1; x <= 6; x++)
				if (rows[y - 1][x - 1] != '.')
					b[y][x] = new Buf(rows[y - 1][x - 1] - '0') { spr = spr ? (int)Game.Call("gmsub_find_freespr", 300, 0) : -1 };
		// Zeroed so that an erase check counts only what it finds itself.
		Game.Set("gmpzl_work_blk_nowerase", 0);
		return b;
	}

	static string Dump(Buf[][] b) => string.Join("/", Enumerable.Range(1, 7).Select(y => string.Concat(Enumerable.Range(1, 6).Select(x => b[y][x].num > 0 ? b[y][x].num.ToString() : "."))));

	//! Runs mainjob_game_normal from a subjob until it reaches another
	static void Run(int from, int to)
	{
		Game.Set("subjob", from);
		// The cap of 3000 calls makes a subjob that never comes fail the assert instead of
		// hanging.
		for (int i = 0; i < 3000 && (int)Game.Get("subjob") != to; i++) Game.Call("mainjob_game_normal");
		Assert.Equal(to, (int)Game.Get("subjob"));
	}

	/// <summary>
	/// A run of three or more kinds stepping by one, up or down, is erased. Two in a row, or a run
	/// that turns back, is not. ret is 1 only for the six-block line. dir: 0 across, 1 down, 2
	/// down-right, 3 down-left.
	/// </summary>
	[Theory]
	[InlineData("....../....../....../....../....../....../234...", 1, 7, 0, 0, 3)]	// across
	[InlineData("....../....../....../....../5...../4...../3.....", 1, 5, 1, 0, 3)]	// down, descending
	[InlineData("....../....../....../....../1...../.2..../..3...", 1, 5, 2, 0, 3)]	// down-right
	[InlineData("....../....../....../....../.....6/....5./...4..", 6, 5, 3, 0, 3)]	// down-left, descending
	[InlineData("....../....../....../....../....../....../654321", 1, 7, 0, 1, 6)]	// 6-5-4-3-2-1 line
	[InlineData("....../....../....../....../....../....../12.3..", 1, 7, 0, 0, 0)]	// two only
	[InlineData("....../....../....../....../....../....../1213..", 1, 7, 0, 0, 0)]	// turns back
	public void Erase_rule(string dump, int x, int y, int dir, int ret, int erased)
	{
		Setup();
		var b = Field(dump);
		Assert.Equal(ret, (int)Game.Call("mainjob_game_normal_sub_blk_erase_chk", x, y, dir));
		Assert.Equal(erased, (int)Game.Get("gmpzl_work_blk_nowerase"));
		Assert.Equal(erased, b.Sum(r => r.Count(c => c.erased)));
		// The next cell along dir is (x+1,y) for 0, (x,y+1) for 1, (x+1,y+1) for 2 and (x-1,y+1)
		// for 3.
		Game.Call("mainjob_game_normal_sub_blk_erase_chk", x + new[] { 1, 0, 1, -1 }[dir], y + (dir == 0 ? 0 : 1), dir);	// the rest of the run adds nothing
		Assert.Equal(erased, (int)Game.Get("gmpzl_work_blk_nowerase"));
	}

	[Fact]
	public void A_pair_fits_only_on_free_cells()
	{
		Setup();
		Field("....../....../....../....../..4.../....../......");
		bool Chk(int x, int y, int rot) => (bool)Game.Call("gmsub_chk_setblk", x, y, rot);
		// rot puts the second half above (0), right (1), below (2) or left (3) of x,y. Both cells
		// must be free and inside the field.
		Assert.True(Chk(3, 1, 2) && Chk(3, 3, 2) && Chk(4, 5, 0) && Chk(2, 6, 1));
		Assert.False(Chk(3, 1, 0));	// top wall
		Assert.False(Chk(1, 3, 3) || Chk(6, 3, 1) || Chk(0, 3, 1));	// side walls
		Assert.False(Chk(3, 7, 2));	// floor
		Assert.False(Chk(3, 4, 2) || Chk(2, 5, 1) || Chk(3, 5, 3));	// the block at (3,5)
	}

	[Fact]
	public void Each_block_of_a_full_field_has_its_own_sprite()
	{
		Setup();
		var b = Field("121212/343434/565656/212121/434343/656565/121212", true);
		// 42 = 7 rows × 6 columns, so no two blocks share a sprite.
		Assert.Equal(42, b.SelectMany(r => r).Where(c => c.num > 0).Select(c => c.spr).Distinct().Count());
	}

	[Fact]
	public void Linked_halves_fall_together()
	{
		Setup();
		var b = Field("....../....../....../....../....../....../......");
		// oya goes at x,y and ko in the cell that rot points to, e.g. (3,6,2,5,1) gives 5 at (3,6)
		// and 1 at (3,7).
		void Set(int x, int y, int rot, int oya, int ko) => Game.Call("gmsub_setblk", x, y, rot, oya, ko, Game.Call("gmsub_find_freespr", 300, 0), Game.Call("gmsub_find_freespr", 300, 0));
		Set(3, 6, 2, 5, 1);	// support
		Set(1, 3, 2, 1, 3);	// vertical, free
		Set(2, 3, 1, 3, 5);	// across, right half lands on the support
		Set(5, 2, 1, 1, 3);	// across, free
		Run(330, 300);
		// The across pair stops at row 5 as a whole, although its left cell has room below,
		// because its right half rests on the support.
		Assert.Equal("....../....../....../....../.35.../1.5.../3.1.13", Dump(b));
		Assert.True(b[6][1].link_d && b[7][1].link_u && b[5][2].link_r && b[5][3].link_l && b[7][5].link_r);
	}

	[Fact]
	public void Falling_blocks_make_a_counted_chain()
	{
		Setup(true);
		var b = Field("....../....../....../....../....../.23.../1654..", true);
		Run(300, 301);	// 6-5-4 goes, 2 and 3 fall beside 1: 1-2-3
		Assert.Equal(2, (int)Game.Get("gmpzl_work_blk_nowchain"));
		int[] pb = (int[])Game.Get("def_pzl_point_block"), pc = (int[])Game.Get("def_pzl_point_chain");
		// Each link erases three blocks: pb[3]·pc[1] for 6-5-4, then pb[3]·pc[2] for 1-2-3.
		Assert.Equal(pb[3] * pc[1] + pb[3] * pc[2], (int)Game.Get("gmpzl_work_total"));
		Assert.Equal("....../....../....../....../....../....../......", Dump(b));
		Assert.Equal(1, ((int[])Game.Get("work_collections_flag"))[3]);	// achievement 3
	}
}
