public class EffectGroup : FinalEffect{}
