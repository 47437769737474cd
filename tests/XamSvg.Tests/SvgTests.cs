using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Util;
using Android.Views;
using XamSvg.Shared;
using XamSvg.Shared.Utils;
using Xunit;

namespace XamSvg.Tests
{
    /// <summary>The app whose raw resources the "res:///" sources name.</summary>
    class TestApplication : Android.App.Application { }

    /// <summary>
    /// Gives the raw button resource the id that SetSvg is called with below.
    /// </summary>
    static class Resource
    {
        public static class Raw
        {
            public static int button = 0x7f0c0000;
        }
    }

    public class SvgTests
    {
        const string Shapes = "<rect x=\"10\" y=\"5\" width=\"20\" height=\"10\" fill=\"#FF0000\"/>"
            + "<circle cx=\"50\" cy=\"25\" r=\"10\" stroke=\"blue\" stroke-width=\"2\" fill=\"none\"/>";

        static SvgTests()
        {
            // Runs once, before the class's first test, so an application instance exists for
            // Application.Context and the raw-resource lookups.
            new TestApplication();
        }

        /// <summary>
        /// Wraps shapes in a 100×50 root, so drawing at 200×100 scales by 2.
        /// </summary>
        static string Svg(string body) => $"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"100\" height=\"50\">{body}</svg>";

        static SvgSource File(string text)
        {
            // Each call writes a new temporary file, and the source is that file's path.
            var file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, text);
            return new SvgSource(file);
        }

        static void RawButton()
        {
            // Rewrites button.svg in the raw resource folder: a blue rect that covers the whole
            // 100×50 root.
            var raw = Directory.CreateDirectory(System.IO.Path.Combine(Android.Content.Res.Resources.Directory, "raw"));
            System.IO.File.WriteAllText(System.IO.Path.Combine(raw.FullName, "button.svg"), Svg("<rect width=\"100\" height=\"50\" fill=\"#0000FF\"/>"));
        }

        static async Task<DrawOperation[]> DrawnPaths(SvgSource source, string colorMapping, int width, int height)
        {
            var drawable = await SvgFactory.GetDrawable(source, colorMapping);
            drawable.SetBounds(0, 0, width, height);
            var canvas = new Canvas();
            drawable.Draw(canvas);
            // Only Path operations are returned; anything else the canvas recorded is ignored.
            return canvas.Operations.Where(o => o.Kind == "Path").ToArray();
        }

        [Fact]
        public async Task SvgIsDrawnAtTheDrawablesSize()
        {
            var paths = await DrawnPaths(File(Svg(Shapes)), null, 200, 100);

            Assert.Equal(2, paths.Length);
            // The rect's path starts at its own x 10 and y 5 in SVG units; scaling lives in the
            // matrix, not in the coordinates.
            Assert.StartsWith("M 10 5 ", paths[0].Path.ToString());
            Assert.Equal("fill #FFFF0000", paths[0].Paint.ToString());
            Assert.Equal("stroke #FF0000FF width 2", paths[1].Paint.ToString());
            // Bounds of 200×100 over a 100×50 SVG give a scale of 2 on both axes and no
            // translation.
            Assert.All(paths, p => Assert.Equal("Matrix[2, 0, 0, 0, 2, 0]", p.Matrix.ToString()));
        }

        [Fact]
        public async Task AutoMirroredSvgIsMirroredWithinItsBoundsInRtl()
        {
            var drawable = await SvgFactory.GetDrawable(File(Svg(Shapes)));
            drawable.AutoMirrored = true;
            drawable.MyLayoutDirection = LayoutDirection.Rtl;
            drawable.SetBounds(50, 0, 250, 100);
            var canvas = new Canvas();
            canvas.Translate(5, 7);
            drawable.Draw(canvas);

            // x maps to 5 + 300 - (50 + 2x): mirrored about the bounds' centre, on top of the canvas's own translation.
            Assert.Equal(new[] { "Matrix[-2, 0, 255, 0, 2, 7]", "Matrix[-2, 0, 255, 0, 2, 7]" },
                canvas.Operations.Where(o => o.Kind == "Path").Select(p => p.Matrix.ToString()));
        }

        [Fact]
        public async Task ColourMappingReplacesTheColoursItNames()
        {
            // Pairs are "from=to" joined by ';', with or without '#'. A six-digit target comes out
            // opaque (FF00FF00), while an eight-digit one keeps its alpha (800000FF).
            var paths = await DrawnPaths(File(Svg(Shapes)), "FF0000=00FF00;#0000FF=800000FF", 100, 50);

            Assert.Equal("fill #FF00FF00", paths[0].Paint.ToString());
            Assert.Equal("stroke #800000FF width 2", paths[1].Paint.ToString());
        }

        [Fact]
        public async Task GradientsAreShadersFittedToTheShapes()
        {
            var source = File("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"20\" height=\"10\"><defs>"
                + "<linearGradient id=\"g\" x1=\"0\" y1=\"0\" x2=\"1\" y2=\"0\"><stop offset=\"0\" stop-color=\"#FF0000\"/><stop offset=\"1\" stop-color=\"#0000FF\"/></linearGradient>"
                + "<radialGradient id=\"r\"><stop offset=\"0\" stop-color=\"#00FF00\"/><stop offset=\"1\" stop-color=\"#000000\"/></radialGradient></defs>"
                + "<rect x=\"0\" y=\"0\" width=\"10\" height=\"10\" fill=\"url(#g)\"/><circle cx=\"15\" cy=\"5\" r=\"4\" fill=\"url(#r)\" stroke=\"url(#g)\"/></svg>");

            // Drawn at the SVG's own 20×10, so gradient coordinates stay in SVG units.
            var paths = await DrawnPaths(source, null, 20, 10);
            var mapped = await DrawnPaths(source, "FF0000=00FF00", 20, 10);

            // Each gradient is fitted to its shape's box. The 0..1 linear gradient spans the
            // rect's 0..10. The radial one is centred on the circle at 15,5 with radius 4. On the
            // stroke, the same linear gradient spans 11..19 at y 1 of the circle's box. The paint
            // colour stays black beneath the shader.
            Assert.Equal(new[] {
                "fill #FF000000 LinearGradient(0, 0, 10, 0; #FFFF0000 0, #FF0000FF 1; Clamp)",
                "fill #FF000000 RadialGradient(15, 5, 4; #FF00FF00 0, #FF000000 1; Clamp)",
                "stroke #FF000000 width 1 LinearGradient(11, 1, 19, 1; #FFFF0000 0, #FF0000FF 1; Clamp)" }, paths.Select(p => p.Paint.ToString()));
            // The mapping also changes gradient stop colours: the red first stop becomes green.
            Assert.StartsWith("fill #FF000000 LinearGradient(0, 0, 10, 0; #FF00FF00 0, #FF0000FF 1;", mapped[0].Paint.ToString());
        }

        [Fact]
        public void SvgImageViewShowsItsSource()
        {
            RawButton();
            var view = new SvgImageView(Android.App.Application.Context) { IsLoadAsync = false };

            view.Source = new SvgSource("res:///button");
            // Waits at most five seconds for the view to get its drawable.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => view.ImageDrawable != null, 5000));
            // With at most 300 on both axes, the 2:1 SVG measures 300×150, a scale of 3.
            var atMost300 = View.MeasureSpec.MakeMeasureSpec(300, MeasureSpecMode.AtMost);
            view.Measure(atMost300, atMost300);
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
            var canvas = new Canvas();
            view.Draw(canvas);

            Assert.Equal((300, 150), (view.MeasuredWidth, view.MeasuredHeight));
            var path = Assert.Single(canvas.Operations, o => o.Kind == "Path");
            Assert.Equal("fill #FF0000FF", path.Paint.ToString());
            Assert.Equal("Matrix[3, 0, 0, 0, 3, 0]", path.Matrix.ToString());
        }

        [Fact]
        public void SetSvgShowsTheRawResourceWithThatId()
        {
            RawButton();
            var view = new SvgImageView(Android.App.Application.Context) { IsLoadAsync = false };
            var missing = new SvgImageView(Android.App.Application.Context) { IsLoadAsync = false };

            // An id with no resource still returns true, and the view is left without a drawable.
            Assert.True(missing.SetSvg(0x7f0cffff));
            view.SetSvg(Resource.Raw.button);

            Assert.Null(missing.ImageDrawable);
            Assert.True(System.Threading.SpinWait.SpinUntil(() => view.ImageDrawable != null, 5000));
            var canvas = new Canvas();
            view.ImageDrawable.SetBounds(0, 0, 100, 50);
            view.ImageDrawable.Draw(canvas);
            Assert.Equal("fill #FF0000FF", Assert.Single(canvas.Operations, o => o.Kind == "Path").Paint.ToString());
        }

        [Fact]
        public async Task FillModeSetsTheSizeInABox()
        {
            var source = File(Svg(Shapes));

            // Fitting 100×50 into 200×200: the default fits inside at 200×100,
            // FillWithOriginalAspectRatio covers the box at 400×200, and Fill stretches to
            // 200×200.
            Assert.Equal(new System.Drawing.SizeF(200, 100), await SvgFactory.GetBounds(source, 200, 200));
            Assert.Equal(new System.Drawing.SizeF(400, 200), await SvgFactory.GetBounds(source, 200, 200, SvgFillMode.FillWithOriginalAspectRatio));
            Assert.Equal(new System.Drawing.SizeF(200, 200), await SvgFactory.GetBounds(source, 200, 200, SvgFillMode.Fill));
        }

        [Fact]
        public async Task SvgThatCannotBeReadGivesNoDrawable()
        {
            // Cut-off XML, a non-SVG root, a missing file and a missing resource each give null
            // rather than throwing.
            Assert.Null(await SvgFactory.GetDrawable(File("<svg xmlns=\"http://www.w3.org/2000/svg\"><rect")));
            Assert.Null(await SvgFactory.GetDrawable(File("<html/>")));
            Assert.Null(await SvgFactory.GetDrawable(new SvgSource("/nowhere/missing.svg")));
            Assert.Null(await SvgFactory.GetDrawable(new SvgSource("res:///missing")));
            // The missing resource is logged under id 0.
            Assert.Contains("E/SvgFactory: Resource 0 not found", Log.Lines);
        }

        [Fact]
        public async Task BadArgumentsThrow()
        {
            var source = File(Svg(Shapes));

            // A colour name and a pair without '=' are both format errors.
            await Assert.ThrowsAsync<FormatException>(async () => await SvgFactory.GetDrawable(source, "FF0000=green"));
            await Assert.ThrowsAsync<FormatException>(async () => await SvgFactory.GetDrawable(source, "FF0000"));
            await Assert.ThrowsAsync<ArgumentException>(async () => await SvgFactory.GetBitmap(source, 200, 100, 100, 100));
        }
    }
}
