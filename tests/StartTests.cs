/*
 * Starts the game fresh and checks it shows the circle logo, then the title with its start menu.
 */
using DxLibDLL;
using Xunit;

public class StartTests{
	[Fact]
	public void logo_then_title(){
		using( Play p = new Play() ){
			Assert.Equal( p.s.an.CIRCLE_LOGO, p.s.an.type );
			Assert.True( p.until( () => p.s.an.type == p.s.an.TITLE, 300 ) );
			Assert.True( p.until( () => p.menu( p.s.meg.TITLE_START ) != null, 10 ) );
		}
	}
}
