/*
 * Drives two title menu entries. Volumes set in the options are written to SYSTEMSAVE bytes 1 to 3
 * and read back by a second run sharing the Documents folder. Purchase is answered as cancelled
 * and leaves byte 4 at 0.
 */
using Xunit;

// Title menu choices: option volumes, purchase
public class TitleTests
{
	[Fact]
	public void Option_volumes_are_saved_and_read_back_at_the_next_start()
	{
		string docs;
		using (var g = new Game())
		{
			docs = g.docs;
			// Left from item 0 goes to 5, a second Left to 4, the options entry.
			g.Boot().Send("1 Left\n20\n1 Left").Until("Title : Menu = 4").Send("1 Circle").Until("Option : Open");
			g.Send("1 Up").Until("Option : Volume 0 = 6").Send("1 Right\n1\n1 Down").Until("Option : Volume 1 = 5");
			g.Send("1 Circle").Until("Option : Close - BGM = 6 / SE = 5 / VOICE = 6").Until("Save : Write ok.").End();
			Assert.Equal(new byte[] { 7, 6, 5, 6 }, g.Save[0..4]);
		}
		// Same Documents folder, so this start reads the save written above.
		using (var g = new Game(docs))
		{
			string log = g.Boot(saved: true).End();
			Assert.Contains("Init Volumes - BGM = 6", log);
			Assert.Contains("Init Volumes - SE = 5", log);
		}
	}

	[Fact]
	public void Purchase_is_answered_unpaid_and_the_trial_stays()
	{
		using var g = new Game();
		g.Boot().Send("1 Left").Until("Title : Menu = 5").Send("1 Circle").Until("Info : Message 6 = FULL VERSION / Unlock all stages for ---?");
		g.Send("1 Circle").Until("Purchase: Result - Cancel").Until("Title : Menu = 5");
		g.End();
		Assert.Equal(0, g.Save[4]);
	}
}
