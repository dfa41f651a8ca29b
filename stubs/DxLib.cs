namespace DxLibDLL{ public static class DX{} }
