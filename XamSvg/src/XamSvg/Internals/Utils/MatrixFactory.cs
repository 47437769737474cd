/*
 * Hands out Android-backed PlatformMatrix objects, each starting as identity, to code that only
 * knows IMatrixFactory.
 */
using XamSvg.Shared.Utils;

namespace XamSvg.Internals.Utils
{
	public class MatrixFactory : IMatrixFactory
	{
		public IMatrix Create()
		{
			return new PlatformMatrix();
		}
	}
}
