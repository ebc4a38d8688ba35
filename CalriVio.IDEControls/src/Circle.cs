/*
 * Draws one dot in a ring of dots. The dot's position comes from its own index, and its color
 * comes from that index shifted by an animation step. Size, ring radius, dot count and the end
 * colors are static, so every Circle shares one setting. Darw gets the angle from Agol, moves the
 * Graphics origin to the dot, fills it with the brush from Brush, then moves the origin back, so
 * callers must first put the origin at the ring's center.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CalriVio.IDEControls
{
    public class Circle
    {
        private List<Color> m_Colors = new List<Color>();
        private int m_Index;

        /// <summary>
        /// Static, so a value set by one control changes the dots drawn by every other.
        /// </summary>
        private static int m_CircleRadius = 7;
        public static int CircleRadius
        {
            get { return Circle.m_CircleRadius; }
            set { Circle.m_CircleRadius = value; }
        }
        private static int m_Radius = 100;
        public static int Radius
        {
            get { return Circle.m_Radius; }
            set { Circle.m_Radius = value; }
        }
        private static  int m_NumberOfCircles = 16;
        public static int NumberOfCircles
        {
            get { return Circle.m_NumberOfCircles; }
            set { Circle.m_NumberOfCircles = value; }
        }
        private static   Color m_StartColor = Color.FromArgb(119, 117, 108);
        public static Color StartColor
        {
            get { return Circle.m_StartColor; }
            set { Circle.m_StartColor = value; }
        }
        private static  Color m_EndColor = Color.FromArgb(208, 206, 198);
        public static Color EndColor
        {
            get { return Circle.m_EndColor; }
            set { Circle.m_EndColor = value; }
        }

        public Circle(int index)
        {
            // Fixes the dot's slot on the ring; expected to be in 0 to NumberOfCircles - 1.
            m_Index = index;
            // add color cycle

            m_Colors.Add(Color.FromArgb(119, 117, 108));
            m_Colors.Add(Color.FromArgb(132, 130, 121));
            m_Colors.Add(Color.FromArgb(144, 142, 134));
            m_Colors.Add(Color.FromArgb(157, 155, 146));
            m_Colors.Add(Color.FromArgb(170, 168, 159));
            m_Colors.Add(Color.FromArgb(183, 181, 172));
            m_Colors.Add(Color.FromArgb(195, 194, 185));
            m_Colors.Add(Color.FromArgb(208, 206, 198));
        }

        /// <summary>
        /// Returns the negated slot angle in radians: with 8 circles and index 2, 45 * 2 = 90
        /// degrees, giving -pi/2.
        /// </summary>
        private float Agol(int step)
        {
			float f = 360F / NumberOfCircles;
            int index = Index(step);
            f *= index;
            f = (float)(Math.PI * f / 180);
			return -f;
		}

        private int Index(int step)
        {
            // Wraps only once, so it stays below NumberOfCircles only while m_Index + step < 2 *
            // NumberOfCircles; with 8 circles, index 6 and step 3 give 9 - 8 = 1.
            int re = m_Index + step;

            if (re >= NumberOfCircles)
                re = re - NumberOfCircles;

            if (re < 0)
                re = 0;
            
            return re;
        }

        private int RedStep { get { return (EndColor.R - StartColor.R) / NumberOfCircles; } }
        private int BlueStep { get { return (EndColor.B - StartColor.B) / NumberOfCircles; } }
        private int GreenStep { get { return (EndColor.G - StartColor.G) / NumberOfCircles; } }

        /// <summary>
        /// Scales the shifted index onto the eight fixed colors: with 16 circles, index 5 gives 5 *
        /// 8 / 16 = 2.
        /// </summary>
        private Brush Brush(int step)
        {
            int index = this.Index(step);

            int r = StartColor.R + RedStep * index;
            int g = StartColor.G + GreenStep * index;
            int b = StartColor.B + BlueStep * index;

            // The eight colours are spread over however many circles there are.
            return new SolidBrush(m_Colors[index * m_Colors.Count / NumberOfCircles]);
		}


        /// <summary>
        /// Step changes only the color, never the position; the brush is disposed after each fill.
        /// </summary>
        public void Darw(Graphics g, int step)
        {
            float a = Agol(0);
            float x = Radius*(float)Math.Cos(a);
            float y = Radius*(float)Math.Sin(a);
            g.TranslateTransform(-x, -y);
            using (Brush brush = Brush(step))
                g.FillEllipse(brush, -CircleRadius, -CircleRadius, 2 * CircleRadius, 2 * CircleRadius);
            g.TranslateTransform(x, y);
        }
    }
}
