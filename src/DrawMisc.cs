public class DrawMisc : SetVoid{}
