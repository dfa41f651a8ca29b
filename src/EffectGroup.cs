/// <summary>
/// The pool of effects. ef has one spare slot past MAX(), never run or drawn: create returns it
/// when the pool is full, so callers can still write to ef[n].
/// </summary>
public class EffectGroup : FinalEffect{
	public static int EFFECT_MAX2 = 1000;
	public Effect[] ef = new Effect[ EFFECT_MAX2 + 1 ];

	public int MAX(){
		return EFFECT_MAX2;
	}

	public void init(){
		int i;
		for( i=0; i<=EFFECT_MAX2; i++ ){
			ef[i] = new Effect();
			ef[i].set( m, g, im, input, s );
			ef[i].init();
		}
	}

	/// <summary>
	/// Takes the first slot with on equal to 0, starts the effect in it and returns its index.
	/// </summary>
	public int create( float x, float y, int type, int type2 = 0, int type3 = 0 ){
		int i;
		for( i=0; i<EFFECT_MAX2; i++ ){
			if( ef[i].on == 0 ){
				ef[i].init();
				ef[i].x = x;
				ef[i].y = y;
				ef[i].type = type;
				ef[i].type2 = type2;
				ef[i].type3 = type3;
				ef[i].num = i;
				ef[i].create();
				break;
			}
		}
		return i;
	}

	public void run(){
		int i;
		for( i=0; i<EFFECT_MAX2; i++ ){
			if( ef[i].on != 0 ){
				ef[i].run();
			}
		}
	}

	public void draw( int layer ){
		int i;
		for( i=0; i<EFFECT_MAX2; i++ ){
			if( ef[i].on != 0 && ef[i].priority == layer ){
				ef[i].draw();
			}
		}
	}
}
