/// <summary>
/// Holds the shared objects every game part uses; set hands them over once after creation.
/// </summary>
public class SetVoid{
	public Misc m;
	public MainCanvas g;
	public ImageSave im;
	public Input input;
	public Summary s;

	public void set( Misc m, MainCanvas g, ImageSave im, Input input, Summary s ){
		this.m = m;
		this.g = g;
		this.im = im;
		this.input = input;
		this.s = s;
	}
}
