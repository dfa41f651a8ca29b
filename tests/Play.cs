using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DxLibDLL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through its own start in a fresh folder holding the shipped data, and presses
/// keys on the DxLib stand-in's keyboard.
/// </summary>
public class Play : IDisposable{
	public GameMain gm;
	public string dir;
	string home;

	public Play( int editor = 0, Action<string> prepare = null ){
		home = Environment.CurrentDirectory;
		string root = AppDomain.CurrentDomain.BaseDirectory;
		while( !Directory.Exists( Path.Combine( root, "gamedata" ) ) ) root = Path.GetDirectoryName( root.TrimEnd( '/' ) );
		dir = Path.Combine( Path.GetTempPath(), "puzzle-test-" + Guid.NewGuid().ToString( "N" ) );
		copy( Path.Combine( root, "gamedata" ), Path.Combine( dir, "gamedata" ) );
		Directory.CreateDirectory( Path.Combine( dir, "systemdata/scrcap" ) );
		File.Copy( Path.Combine( root, "editdata.txt" ), Path.Combine( dir, "editdata.txt" ) );
		File.Copy( Path.Combine( root, "100.txt" ), Path.Combine( dir, "100.txt" ) );
		if( prepare != null ) prepare( dir );
		Environment.CurrentDirectory = dir;
		for( int k=0; k<256; k++ ) DX.stub_key( k, 0 );
		DX.SetNotWinFlag( 1 );
		gm = new GameMain();
		gm.start( editor );
	}

	static void copy( string from, string to ){
		Directory.CreateDirectory( to );
		foreach( string f in Directory.GetFiles( from ) ) File.Copy( f, Path.Combine( to, Path.GetFileName( f ) ) );
		foreach( string d in Directory.GetDirectories( from ) ) copy( d, Path.Combine( to, Path.GetFileName( d ) ) );
	}

	public Summary s { get { return gm.s; } }

	/// <summary>Runs n frames; false once the program has ended.</summary>
	public bool frames( int n ){
		for( int i=0; i<n; i++ ){
			gm.run();
			if( DX.ProcessMessage() != 0 ) return false;
		}
		return true;
	}

	/// <summary>Holds a key for one frame, then lets it go for one frame.</summary>
	public void press( int key ){
		DX.stub_key( key, 1 );
		frames( 1 );
		DX.stub_key( key, 0 );
		frames( 1 );
	}

	public void hold( int key, int n ){
		DX.stub_key( key, 1 );
		frames( n );
		DX.stub_key( key, 0 );
	}

	/// <summary>Runs frames until the condition holds, at most max frames; returns whether it held.</summary>
	public bool until( Func<bool> done, int max ){
		for( int i=0; i<max; i++ ){
			if( done() ) return true;
			if( !frames( 1 ) ) return done();
		}
		return done();
	}

	public void keys( params int[] ks ){
		foreach( int k in ks ) press( k );
	}

	/// <summary>Waits until a menu of that type is open and input is no longer held off.</summary>
	public Menu ready( int type, int max = 400 ){
		Assert.True( until( () => menu( type ) != null && gm.input.input_wait == 0, max ), "menu " + type );
		return menu( type );
	}

	/// <summary>From the start through the title menu to the main menu.</summary>
	public void to_main(){
		ready( s.meg.TITLE_START );
		press( DX.KEY_INPUT_Z );
		ready( s.meg.TITLE_MENU, 20 );
		press( DX.KEY_INPUT_Z );
		ready( s.meg.MAIN_MENU, 200 );
	}

	/// <summary>The open menu of that type, or null.</summary>
	public Menu menu( int type ){
		int n = s.meg.search( type );
		return n >= 0 ? s.meg.menu[n] : null;
	}

	/// <summary>
	/// Answers every message box the next action opens with yes or no; returns the texts shown.
	/// </summary>
	public List<string> answer( bool yes, Action act ){
		List<string> shown = new List<string>();
		Timer timer = new Timer();
		timer.Interval = 20;
		timer.Tick += ( o, e ) => {
			List<Form> open = new List<Form>();
			foreach( Form f in Application.OpenForms ) open.Add( f );
			foreach( Form f in open ){
				foreach( Control c in f.Controls ) if( c.Text != "" ) shown.Add( c.Text );
				f.DialogResult = yes ? DialogResult.Yes : DialogResult.No;
			}
		};
		timer.Start();
		act();
		timer.Stop();
		timer.Dispose();
		return shown;
	}

	public void Dispose(){
		Environment.CurrentDirectory = home;
		try{ Directory.Delete( dir, true ); }catch( Exception ){}
	}
}
