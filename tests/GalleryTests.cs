/*
 * Writes a save with achievement 1 unlocked, boots to the gallery and saves that wallpaper into
 * the album. The album copy must equal the bundled image byte for byte.
 */
using System.IO;
using Xunit;

// Achievements gallery and wallpaper save
public class GalleryTests
{
	[Fact]
	public void An_unlocked_wallpaper_is_saved_into_the_album()
	{
		string docs = Game.NewDocs();
		var save = new byte[224];
		save[160 + 1] = 1;	// achievement 1 unlocked
		File.WriteAllBytes(Path.Combine(docs, "SYSTEMSAVE"), save);
		using var g = new Game(docs);
		// Right twice gives title item 2, the gallery.
		g.Boot(saved: true).Send("1 Right\n20\n1 Right").Until("Title : Menu = 2").Send("1 Circle").Until("Title : Select = 2");
		g.Send("150\n1 Triangle\n30\n1 Down\n30\n1 Triangle").Until("Info : Message 10 = WALLPAPER / Save ECL001_WP_2.jpg / into the album ECL001_WP?");
		g.Send("1 Circle").Until("Wallpaper save - Ok").Until("Info : Message 12 =").Send("1 Circle\n30\n1 Cross").Until("Title : Menu = 2");
		string log = g.End();
		Assert.DoesNotContain("Info : Message 10 = WALLPAPER / Save ECL001_WP_1.jpg", log);	// locked item 0: no message
		// The album sits beside Documents, inside the temporary folder that NewDocs creates.
		string photo = Path.Combine(docs, "..", "Album", "ECL001_WP", "ECL001_WP_2.jpg");
		Assert.Equal(File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "data", "img", "DORDAVIA001_WP_2.jpg")), File.ReadAllBytes(photo));
	}
}
