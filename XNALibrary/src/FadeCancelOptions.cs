/*
 * Lists three named choices, Source, Target and Current, as an enum whose values are 0, 1 and 2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    public enum FadeCancelOptions
    {
        Source,
        Target,
        Current
    }
}
