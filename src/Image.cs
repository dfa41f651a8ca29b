/*
 * Holds one graphics handle, where -1 means no image loaded.
 */
using System.Reflection.Emit;
using System.Drawing;
using DxLibDLL;


public class Image{
	public int img_address = -1;

	public int call(){
		return this.img_address;
	}
}
