public class Input{}
