namespace XamSvg
{
	public static partial class SvgFactory
	{
	}
}
