public class Misc{}
