namespace XamSvg
{
	public static class SvgFactory
	{
	}
}
