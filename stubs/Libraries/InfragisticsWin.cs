// Stand-in for Infragistics.Win: the appearance, value-list, UI element and draw-filter types that SQLdoctor's
// grids use. The grid itself (Infragistics.Win.UltraWinGrid) is in InfragisticsGrid.cs.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum HAlign { Default, Left, Center, Right }
    public enum UIElementBorderStyle { Default, None, Solid }
    public enum GradientStyle { Default, None, Vertical, Horizontal }
    public enum GradientAlignment { Default, Element, Client, Form }
    public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand }
    public enum ValueListDisplayStyle { Default, DisplayText, Picture, DisplayTextAndPicture }
    public enum TextFlowDirection { Horizontal, Vertical }

    [Flags]
    public enum DrawPhase
    {
        None = 0,
        BeforeDrawImage = 1,
        BeforeDrawFocus = 2,
    }

    public class TextOrientationInfo
    {
        public TextOrientationInfo(int degrees, TextFlowDirection flowDirection)
        {
        }
    }

    /// <summary>Styling; the grid applies the colours and the image, the rest is accepted.</summary>
    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public string TextHAlignAsString { get; set; }
        public object Image { get; set; }
        public HAlign ImageHAlign { get; set; }
    }

    public class ValueListItem
    {
        public Appearance Appearance { get; set; }
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
    }

    public class ValueListItemsCollection : List<ValueListItem>
    {
    }

    /// <summary>Maps a cell's value to the text and/or picture shown for it.</summary>
    public class ValueList
    {
        public ValueList(int id)
        {
            Id = id;
            ValueListItems = new ValueListItemsCollection();
        }

        internal int Id { get; private set; }
        public string Key { get; set; }
        public ValueListDisplayStyle DisplayStyle { get; set; }
        public ValueListItemsCollection ValueListItems { get; private set; }

        internal ValueListItem Find(object value)
        {
            return ValueListItems.Find(i => Equals(i.DataValue, value));
        }
    }

    public interface IUIElementDrawFilter
    {
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
    }

    public struct UIElementDrawParams
    {
        public UIElementDrawParams(UIElement element, Graphics graphics)
            : this()
        {
            Element = element;
            Graphics = graphics;
        }

        public UIElement Element { get; private set; }
        public Graphics Graphics { get; private set; }
    }

    /// <summary>One element of a grid's display: a cell, its text or image, or a header.</summary>
    public class UIElement
    {
        private readonly object _context;

        public UIElement(UIElement parent, Rectangle rect, object context, object selectableItem)
        {
            Parent = parent;
            Rect = rect;
            _context = context;
            SelectableItem = selectableItem;
        }

        public UIElement Parent { get; private set; }
        public Rectangle Rect { get; private set; }
        public Rectangle RectInsideBorders { get { return Rectangle.Inflate(Rect, -1, -1); } }
        public object SelectableItem { get; private set; }

        public object GetContext()
        {
            return _context;
        }

        public UIElement GetAncestor(Type type)
        {
            for (UIElement e = Parent; e != null; e = e.Parent)
                if (type.IsInstanceOfType(e))
                    return e;
            return null;
        }
    }

    public class ImageUIElement : UIElement
    {
        public ImageUIElement(UIElement parent, Rectangle rect, object context, object selectableItem)
            : base(parent, rect, context, selectableItem) { }
    }

    public class EmbeddableImageRendererUIElement : UIElement
    {
        public EmbeddableImageRendererUIElement(UIElement parent, Rectangle rect, object context, object selectableItem)
            : base(parent, rect, context, selectableItem) { }
    }

    public class EditorWithTextDisplayTextUIElement : UIElement
    {
        public EditorWithTextDisplayTextUIElement(UIElement parent, Rectangle rect, object context, object selectableItem)
            : base(parent, rect, context, selectableItem) { }
    }
}
