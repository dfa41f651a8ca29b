public class FinalEffect : SetVoid{}
