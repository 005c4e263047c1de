/*
 * Boots the game as a child process through the Game helper and checks the start-up path only by
 * its log lines and by the SYSTEMSAVE file in the test's own Documents folder. The cases cover a
 * first start that creates the save, declining the save at message 1, a save path that cannot be
 * written, and a second start that reads an existing 224-byte save.
 */
using System.IO;
using Xunit;

// Boot: loading, autosave warning, save creation, fonts notice, logo, title menu
public class BootTests
{
	[Fact]
	public void First_start_creates_the_save_and_reaches_the_title_menu()
	{
		using var g = new Game();
		// Right then Left moves the title cursor from 0 to 1 and back, which shows the pad script
		// reaches the title menu.
		g.Boot().Send("1 Right").Until("Title : Menu = 1").Send("1 Left").Until("Title : Menu = 0");
		string log = g.End();
		Assert.Contains("Info : Message 1 = WARNING / No save data was found.", log);
		Assert.Contains("Save : New save data created.", log);
		Assert.Contains("Main : mainjob = 3", log);
		// A newly created save is 224 bytes, the same size the other tests write by hand.
		Assert.Equal(224, g.Save.Length);
	}

	[Fact]
	public void No_at_message_1_goes_on_without_a_save()
	{
		using var g = new Game();
		// Cross at message 1 declines the save, so the game goes on to message 2 instead of
		// message 3 and no file is written.
		g.Press("Info : Message 0 =", "Circle").Press("Info : Message 1 =", "Cross").Press("Info : Message 2 =", "Circle").Until("Title : Menu = 0");
		g.End();
		Assert.False(File.Exists(Path.Combine(g.docs, "SYSTEMSAVE")));
	}

	[Fact]
	public void A_save_that_cannot_be_written_gives_message_4()
	{
		string docs = Game.NewDocs();
		Directory.CreateDirectory(Path.Combine(docs, "SYSTEMSAVE"));	// not a file: reading and writing fail
		using var g = new Game(docs);
		g.Press("Info : Message 0 =", "Circle").Press("Info : Message 1 =", "Circle").Until("Info : Message 4 = WARNING / The save data could not be created.");
		// A failed create skips message 3, which Boot presses only after a successful one.
		Assert.DoesNotContain("Info : Message 3 =", g.End());
	}

	[Fact]
	public void Second_start_reads_the_save_and_its_volumes()
	{
		string docs = Game.NewDocs();
		var save = new byte[224];
		// Bytes 1 and 3 come back as the BGM and VOICE volumes, 3 and 5 in the log.
		save[0] = 7; save[1] = 3; save[2] = 4; save[3] = 5;
		File.WriteAllBytes(Path.Combine(docs, "SYSTEMSAVE"), save);
		using var g = new Game(docs);
		string log = g.Boot(saved: true).End();
		Assert.DoesNotContain("Info : Message 1 =", log);
		Assert.Contains("Init Volumes - Read ok.", log);
		Assert.Contains("Init Volumes - BGM = 3", log);
		Assert.Contains("Init Volumes - VOICE = 5", log);
	}
}
