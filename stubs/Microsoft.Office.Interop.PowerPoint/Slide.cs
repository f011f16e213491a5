// Stand-in for a PowerPoint slide, read from its .pptx part: the transition (its kind, speed,
// advance time), whether it is hidden, the shapes of its shape tree (media pictures with their
// embedded or linked movie or sound) and the main animation sequence of its timing tree.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
	public class Slide
	{
		internal Slide(SlidePart part, int index)
		{
			SlideIndex = index;
			XElement root = XDocument.Load(part.GetStream()).Root;
			SlideShowTransition.Hidden = (string)root.Attribute("show") is string show && (show == "0" || show == "false") ? MsoTriState.msoTrue : MsoTriState.msoFalse;
			XElement transition = root.Descendants().FirstOrDefault(e => e.Name.LocalName == "transition");
			if (transition != null)
			{
				SlideShowTransition.Read(transition);
			}

			HashSet<string> external = new HashSet<string>(part.ExternalRelationships.Select(r => r.Id));
			XElement tree = root.Descendants().FirstOrDefault(e => e.Name.LocalName == "spTree");
			foreach (XElement element in tree?.Elements() ?? Enumerable.Empty<XElement>())
			{
				XElement properties = element.Descendants().FirstOrDefault(e => e.Name.LocalName == "cNvPr");
				if (properties != null)
				{
					Shapes.Items.Add(new Shape(element, properties, external));
				}
			}

			// Main sequence effects: time nodes that carry a trigger kind, each aimed at one shape.
			foreach (XElement node in root.Descendants().Where(e => e.Name.LocalName == "cTn" && ((string)e.Attribute("nodeType") ?? "").EndsWith("Effect")))
			{
				XElement target = node.Descendants().FirstOrDefault(e => e.Name.LocalName == "spTgt");
				if (target != null)
				{
					TimeLine.MainSequence.Effects.Add(new Effect((string)target.Attribute("spid"), (string)node.Attribute("nodeType")));
				}
			}
		}

		public int SlideIndex { get; }
		public SlideShowTransition SlideShowTransition { get; } = new SlideShowTransition();
		public Shapes Shapes { get; } = new Shapes();
		public TimeLine TimeLine { get; } = new TimeLine();
	}

	public class SlideShowTransition
	{
		public MsoTriState Hidden { get; set; } = MsoTriState.msoFalse;
		public MsoTriState AdvanceOnTime { get; set; } = MsoTriState.msoFalse;
		/// <summary>Seconds before the slide advances by itself.</summary>
		public float AdvanceTime { get; set; }
		/// <summary>Seconds the transition lasts.</summary>
		public float Duration { get; set; }
		public PpEntryEffect EntryEffect { get; set; } = PpEntryEffect.ppEffectNone;

		internal void Read(XElement transition)
		{
			if ((string)transition.Attribute("advTm") is string advance)
			{
				AdvanceOnTime = MsoTriState.msoTrue;
				AdvanceTime = float.Parse(advance, CultureInfo.InvariantCulture) / 1000f;
			}
			XAttribute duration = transition.Attributes().FirstOrDefault(a => a.Name.LocalName == "dur");
			string speed = (string)transition.Attribute("spd") ?? "fast";
			Duration = duration != null ? float.Parse(duration.Value, CultureInfo.InvariantCulture) / 1000f
				: speed == "slow" ? 1f : speed == "med" ? 0.75f : 0.5f;

			XElement effect = transition.Elements().FirstOrDefault(e => e.Name.LocalName != "sndAc" && e.Name.LocalName != "extLst");
			if (effect != null)
			{
				EntryEffect = Map(effect.Name.LocalName, (string)effect.Attribute("dir"), (string)effect.Attribute("orient"), (string)effect.Attribute("pattern"));
			}
		}

		private static PpEntryEffect Map(string kind, string dir, string orient, string pattern)
		{
			bool vertical = orient == "vert";
			switch (kind)
			{
				case "cut": return PpEntryEffect.ppEffectCut;
				case "random": return PpEntryEffect.ppEffectRandom;
				case "dissolve": return PpEntryEffect.ppEffectDissolve;
				case "fade": return PpEntryEffect.ppEffectFadeSmoothly;
				case "cover": return Side(dir, PpEntryEffect.ppEffectCoverDown, PpEntryEffect.ppEffectCoverLeft, PpEntryEffect.ppEffectCoverRight, PpEntryEffect.ppEffectCoverUp);
				case "pull": return Side(dir, PpEntryEffect.ppEffectUncoverDown, PpEntryEffect.ppEffectUncoverLeft, PpEntryEffect.ppEffectUncoverRight, PpEntryEffect.ppEffectUncoverUp);
				case "push":
				case "pan": return Side(dir, PpEntryEffect.ppEffectPanDown, PpEntryEffect.ppEffectPanLeft, PpEntryEffect.ppEffectPanRight, PpEntryEffect.ppEffectPanUp);
				case "wipe": return Side(dir, PpEntryEffect.ppEffectWipeDown, PpEntryEffect.ppEffectWipeLeft, PpEntryEffect.ppEffectWipeRight, PpEntryEffect.ppEffectWipeUp);
				case "blinds": return vertical ? PpEntryEffect.ppEffectBlindsVertical : PpEntryEffect.ppEffectBlindsHorizontal;
				case "split":
					return dir == "in" ? (vertical ? PpEntryEffect.ppEffectSplitVerticalIn : PpEntryEffect.ppEffectSplitHorizontalIn)
						: (vertical ? PpEntryEffect.ppEffectSplitVerticalOut : PpEntryEffect.ppEffectSplitHorizontalOut);
				case "zoom": return dir == "in" ? PpEntryEffect.ppEffectBoxIn : PpEntryEffect.ppEffectBoxOut;
				case "flythrough": return dir == "out" ? PpEntryEffect.ppEffectFlyThroughOut : PpEntryEffect.ppEffectFlyThroughIn;
				case "glitter":
					bool down = dir == "d" || dir == "u";
					return pattern == "hexagon" ? (down ? PpEntryEffect.ppEffectGlitterHexagonDown : PpEntryEffect.ppEffectGlitterHexagonRight)
						: (down ? PpEntryEffect.ppEffectGlitterDiamondDown : PpEntryEffect.ppEffectGlitterDiamondRight);
				default: return PpEntryEffect.ppEffectMixed;
			}
		}

		/// <summary>Direction d/l/r/u of a .pptx transition; "l" when absent.</summary>
		private static PpEntryEffect Side(string dir, PpEntryEffect down, PpEntryEffect left, PpEntryEffect right, PpEntryEffect up)
		{
			switch (dir)
			{
				case "d": return down;
				case "r": return right;
				case "u": return up;
				default: return left;
			}
		}
	}

	public class Shape
	{
		private static readonly XNamespace Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

		internal Shape(XElement element, XElement properties, HashSet<string> externalRelationships)
		{
			Id = (string)properties.Attribute("id");
			Name = (string)properties.Attribute("name") ?? "";
			XElement transform = element.Descendants().FirstOrDefault(e => e.Name.LocalName == "xfrm");
			XElement offset = transform?.Elements().FirstOrDefault(e => e.Name.LocalName == "off");
			XElement extent = transform?.Elements().FirstOrDefault(e => e.Name.LocalName == "ext");
			Left = Points(offset, "x");
			Top = Points(offset, "y");
			Width = Points(extent, "cx");
			Height = Points(extent, "cy");

			switch (element.Name.LocalName)
			{
				case "pic":
					XElement media = element.Descendants().FirstOrDefault(e => e.Name.LocalName == "videoFile" || e.Name.LocalName == "quickTimeFile" || e.Name.LocalName == "audioFile");
					if (media == null)
					{
						Type = MsoShapeType.msoPicture;
						break;
					}
					Type = MsoShapeType.msoMedia;
					MediaType = media.Name.LocalName == "audioFile" ? PpMediaType.ppMediaTypeSound : PpMediaType.ppMediaTypeMovie;
					// Embedded: a media part inside the package (p14:media r:embed), or a link
					// relationship that does not point outside the package.
					XElement embedded = element.Descendants().FirstOrDefault(e => e.Name.LocalName == "media" && e.Attribute(Relationships + "embed") != null);
					string link = (string)media.Attribute(Relationships + "link");
					MediaFormat.IsEmbedded = embedded != null || (link != null && !externalRelationships.Contains(link));
					break;
				case "grpSp": Type = MsoShapeType.msoGroup; break;
				case "graphicFrame": Type = element.Descendants().Any(e => e.Name.LocalName == "tbl") ? MsoShapeType.msoTable : MsoShapeType.msoChart; break;
				case "cxnSp": Type = MsoShapeType.msoLine; break;
				default: Type = element.Descendants().Any(e => e.Name.LocalName == "cNvSpPr" && (string)e.Attribute("txBox") == "1") ? MsoShapeType.msoTextBox : MsoShapeType.msoAutoShape; break;
			}
		}

		internal string Id { get; }
		public string Name { get; set; }
		public MsoShapeType Type { get; }
		public PpMediaType MediaType { get; } = PpMediaType.ppMediaTypeMixed;
		public MediaFormat MediaFormat { get; } = new MediaFormat();
		public float Left { get; set; }
		public float Top { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }

		private static float Points(XElement element, string attribute)
		{
			string value = (string)element?.Attribute(attribute);
			return value == null ? 0 : long.Parse(value, CultureInfo.InvariantCulture) / Presentation.Emu;
		}
	}

	public class MediaFormat
	{
		public bool IsEmbedded { get; internal set; }
	}

	public class Shapes : IEnumerable
	{
		internal List<Shape> Items { get; } = new List<Shape>();
		public int Count => Items.Count;
		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}

	public class TimeLine
	{
		public Sequence MainSequence { get; } = new Sequence();
	}

	public class Sequence
	{
		internal List<Effect> Effects { get; } = new List<Effect>();
		public int Count => Effects.Count;

		/// <summary>The first effect aimed at the shape, or null when none is.</summary>
		public Effect FindFirstAnimationFor(Shape Shape) => Effects.FirstOrDefault(e => e.ShapeId == Shape.Id);
	}

	public class Effect
	{
		internal Effect(string shapeId, string nodeType)
		{
			ShapeId = shapeId;
			Timing.TriggerType = nodeType == "afterEffect" ? MsoAnimTriggerType.msoAnimTriggerAfterPrevious
				: nodeType == "withEffect" ? MsoAnimTriggerType.msoAnimTriggerWithPrevious
				: MsoAnimTriggerType.msoAnimTriggerOnPageClick;
		}

		internal string ShapeId { get; }
		public Timing Timing { get; } = new Timing();
	}

	public class Timing
	{
		public MsoAnimTriggerType TriggerType { get; set; }
	}
}
