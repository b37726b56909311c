// Stand-in for GoblinXNA (see README.md): the 2D UI toolkit, drawn plainly with a SpriteBatch.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GoblinXNA.Helpers;

namespace GoblinXNA.UI.UI2D
{
    public class G2DComponent
    {
        public Rectangle Bounds;
        public SpriteFont TextFont;

        /// <summary>A left click at point, given in the parent's coordinates.</summary>
        internal virtual void Click(Point point)
        {
        }

        /// <summary>Draws the component into area, its Bounds on the screen.</summary>
        internal virtual void Draw(SpriteBatch spriteBatch, Rectangle area)
        {
        }
    }

    public class G2DPanel : G2DComponent
    {
        public GoblinEnums.BorderFactory Border;
        public float Transparency = 1;
        List<G2DComponent> children = new List<G2DComponent>();

        public void AddChild(G2DComponent component)
        {
            children.Add(component);
        }

        internal override void Click(Point point)
        {
            point -= Bounds.Location;
            foreach (G2DComponent child in children)
                if (child.Bounds.Contains(point))
                    child.Click(point);
        }

        /// <summary>
        /// Any Border other than None gives the same one-pixel frame in this stub, while GoblinXNA
        /// draws the chosen bevel.
        /// </summary>
        internal override void Draw(SpriteBatch spriteBatch, Rectangle area)
        {
            DrawHelper.Fill(spriteBatch, area, Color.LightGray * Transparency);
            if (Border != GoblinEnums.BorderFactory.None)
                DrawHelper.Frame(spriteBatch, area, Color.DimGray);
            foreach (G2DComponent child in children)
                child.Draw(spriteBatch, new Rectangle(area.Location + child.Bounds.Location, child.Bounds.Size));
        }
    }

    public class G2DButton : G2DComponent
    {
        public string Text;
        public event Action<object> ActionPerformedEvent;

        public G2DButton(string text)
        {
            Text = text;
        }

        public virtual void DoClick()
        {
            if (ActionPerformedEvent != null)
                ActionPerformedEvent(this);
        }

        internal override void Click(Point point)
        {
            DoClick();
        }

        internal override void Draw(SpriteBatch spriteBatch, Rectangle area)
        {
            DrawHelper.Frame(spriteBatch, area, Color.Black);
            Vector2 size = TextFont.MeasureString(Text);
            spriteBatch.DrawString(TextFont, Text, area.Center.ToVector2() - size / 2, Color.Black);
        }
    }

    public class G2DRadioButton : G2DButton
    {
        internal bool Selected;
        internal ButtonGroup Group;

        public G2DRadioButton(string text) : base(text)
        {
        }

        /// <summary>Selects this button and clears the others of its group.</summary>
        public override void DoClick()
        {
            if (Group != null)
                Group.Select(this);
            Selected = true;
            base.DoClick();
        }

        internal override void Draw(SpriteBatch spriteBatch, Rectangle area)
        {
            Rectangle box = new Rectangle(area.X, area.Y + 4, 12, 12);
            DrawHelper.Frame(spriteBatch, box, Color.Black);
            if (Selected)
                DrawHelper.Fill(spriteBatch, new Rectangle(box.X + 3, box.Y + 3, 6, 6), Color.Black);
            spriteBatch.DrawString(TextFont, Text, new Vector2(box.Right + 4, area.Y + 2), Color.Black);
        }
    }

    public class ButtonGroup
    {
        List<G2DRadioButton> buttons = new List<G2DRadioButton>();

        public void Add(G2DRadioButton button)
        {
            buttons.Add(button);
            button.Group = this;
        }

        internal void Select(G2DRadioButton selected)
        {
            foreach (G2DRadioButton button in buttons)
                button.Selected = button == selected;
        }
    }

    public class G2DSlider : G2DComponent
    {
        public int Maximum = 100;
        public int MajorTickSpacing;
        public int MinorTickSpacing;
        public bool PaintTicks;
        public bool PaintLabels;
        public bool SnapToTicks;
        public event Action<object> StateChangedEvent;
        int value;

        public int Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                if (StateChangedEvent != null)
                    StateChangedEvent(this);
            }
        }

        /// <summary>The click's x within Bounds sets Value, from 0 to Maximum.</summary>
        internal override void Click(Point point)
        {
            float clicked = (float)(point.X - Bounds.X) / Bounds.Width * Maximum;
            if (SnapToTicks && MinorTickSpacing > 0)
                clicked = (float)Math.Round(clicked / MinorTickSpacing) * MinorTickSpacing;
            Value = (int)Math.Round(clicked);
        }

        /// <summary>
        /// Ticks and labels are never painted here, whatever PaintTicks and PaintLabels say, unlike
        /// GoblinXNA's slider.
        /// </summary>
        internal override void Draw(SpriteBatch spriteBatch, Rectangle area)
        {
            DrawHelper.Fill(spriteBatch, new Rectangle(area.X, area.Center.Y - 1, area.Width, 3), Color.DimGray);
            int thumb = area.X + area.Width * Value / Maximum;
            DrawHelper.Fill(spriteBatch, new Rectangle(thumb - 4, area.Y, 8, area.Height), Color.Blue);
        }
    }

    /// <summary>
    /// Holds the 2D components and the texts written for the current frame.
    /// </summary>
    public class UI2DRenderer
    {
        struct Text
        {
            public Vector2 Position;
            public string Value;
            public Color Color;
            public SpriteFont Font;
            public GoblinEnums.HorizontalAlignment Horizontal;
            public GoblinEnums.VerticalAlignment Vertical;
        }

        static List<Text> texts = new List<Text>();
        List<G2DComponent> components = new List<G2DComponent>();
        MouseState previous;

        public void Add2DComponent(G2DComponent component)
        {
            components.Add(component);
        }

        /// <summary>Writes text this frame, placed in the viewport by the two alignments.</summary>
        public static void WriteText(Vector2 position, string text, Color color, SpriteFont font,
            GoblinEnums.HorizontalAlignment horizontal, GoblinEnums.VerticalAlignment vertical)
        {
            texts.Add(new Text { Position = position, Value = text, Color = color, Font = font, Horizontal = horizontal, Vertical = vertical });
        }

        /// <summary>A left button that went down since the last state clicks the component under it.</summary>
        public void Update(MouseState state)
        {
            if (state.LeftButton == ButtonState.Pressed && previous.LeftButton == ButtonState.Released)
                foreach (G2DComponent component in components)
                    if (component.Bounds.Contains(state.Position))
                        component.Click(state.Position);
            previous = state;
        }

        internal void Draw(SpriteBatch spriteBatch)
        {
            foreach (G2DComponent component in components)
                component.Draw(spriteBatch, component.Bounds);

            Viewport viewport = spriteBatch.GraphicsDevice.Viewport;
            foreach (Text text in texts)
            {
                Vector2 free = new Vector2(viewport.Width, viewport.Height) - text.Font.MeasureString(text.Value);
                // Left and Top are 0, Center 1, Right and Bottom 2: halves of the free space.
                Vector2 place = text.Position + free * new Vector2((int)text.Horizontal, (int)text.Vertical) / 2;
                spriteBatch.DrawString(text.Font, text.Value, place, text.Color);
            }
            texts.Clear();
        }
    }
}

namespace GoblinXNA.Helpers
{
    /// <summary>Plain rectangles for the 2D UI, from one white pixel.</summary>
    public static class DrawHelper
    {
        static Texture2D pixel;

        public static void Fill(SpriteBatch spriteBatch, Rectangle area, Color color)
        {
            if (pixel == null || pixel.GraphicsDevice != spriteBatch.GraphicsDevice)
            {
                pixel = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
                pixel.SetData(new[] { Color.White });
            }
            spriteBatch.Draw(pixel, area, color);
        }

        public static void Frame(SpriteBatch spriteBatch, Rectangle area, Color color)
        {
            Fill(spriteBatch, new Rectangle(area.X, area.Y, area.Width, 1), color);
            Fill(spriteBatch, new Rectangle(area.X, area.Bottom - 1, area.Width, 1), color);
            Fill(spriteBatch, new Rectangle(area.X, area.Y, 1, area.Height), color);
            Fill(spriteBatch, new Rectangle(area.Right - 1, area.Y, 1, area.Height), color);
        }
    }
}
