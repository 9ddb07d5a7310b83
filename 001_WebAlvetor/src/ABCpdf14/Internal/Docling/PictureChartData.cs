/*
 * Wraps a Python chart annotation on a picture. It reads the title and axis labels as strings with
 * null as the fallback, and holds lists of lines, bars, stacked bars, slices, points and table
 * data that it disposes along with itself. The Kind constants name the annotation kinds in this
 * chart family. AsChartData returns this instance, so code holding a BaseAnnotation can reach the
 * chart data without a type test.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;
namespace WebAlvetor.ABCpdf14.Internal.Docling;
internal sealed class PictureChartData : BaseAnnotation
{
	public const string PictureLineChartData_Kind = "line_chart_data";

	public const string PictureBarChartData_Kind = "bar_chart_data";

	public const string PictureStackedBarChartData_Kind = "stacked_bar_chart_data";

	public const string PicturePieChartData_Kind = "pie_chart_data";

	public const string PictureScatterChartData_Kind = "scatter_chart_data";

	/// <summary>
	/// Tracks which child references were fetched. Dispose releases the child fields only when its
	/// flags are non-zero.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CachingDependentRef.RefAccessor _refAccessor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<ChartLine> _lines;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<ChartBar> _bars;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<ChartStackedBar> _stackedBars;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<ChartSlice> _slices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DependentRefList<ChartPoint> _points;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TableData _tableData;

	public override PictureChartData AsChartData => this;

	public string? Title => GetAttr<string>(am.bkj(1512867503), (string?)null);

	public string? XAxisLabel => GetAttr<string>(am.bkj(1512882159), (string?)null);

	public string? YAxisLabel => GetAttr<string>(am.bkj(1512882162), (string?)null);

	public PictureChartData(DocumentCache cache, in NewReference reference)
		: base(cache, in reference)
	{
	}

	public PictureChartData(DocumentCache cache, BorrowedReference reference)
		: base(cache, reference)
	{
	}

	public override void Dispose()
	{
		if (_refAccessor.HasRefFlags != 0)
		{
			_lines?.Dispose();
			_bars?.Dispose();
			_stackedBars?.Dispose();
			_slices?.Dispose();
			_points?.Dispose();
			_tableData?.Dispose();
		}
		// The child wrappers are released before the base releases this object's own reference.
		base.Dispose();
	}
}
