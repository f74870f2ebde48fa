/*
 * Checks, without a window, the rules the library's parts rest on: sprite frame stepping and named
 * animations, sprite rectangles, polygon collision and rotation, the movement helpers, the model
 * animation player and the physics controller. Step feeds a sprite fixed 0.1 s updates, so at 10
 * fps each step moves one frame and frame counts can be traced by hand. DeviceRuleTests, in the
 * Game collection so it never runs alongside another game, covers what needs a GraphicsDevice, the
 * InputManager or the ScreenManager, and also checks JigLibX-backed actors.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Physics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using XNALibraryExample;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the jobs rest on that need no window.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// A tenth of a second of elapsed time: at the 10 fps the sprites below use, one frame per
        /// update.
        /// </summary>
        private static readonly GameTime Tenth = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1));

        private static void Step(Sprite sprite, int frames)
        {
            for (int i = 0; i < frames; i++)
                sprite.Update(Tenth);
        }

        [Fact]
        public void SpriteRowsAdvanceWithFpsAndCountTheirLoops()
        {
            Sprite bubble = new Sprite(1, 2, 140, 140, 2, 10f);
            Step(bubble, 1);
            // Frame 1 sits at x = 140 in row 0, and Play(1, …) jumps to frame 2 at the start of
            // row 1 (y = 140). So the sheet holds two 140 px frames to a row.
            Assert.Equal(1, bubble.CurrFrame);
            Assert.Equal(new Rectangle(140, 0, 140, 140), bubble.FrameRect);
            bubble.Play(1, true);
            Assert.Equal(2, bubble.CurrFrame);
            Assert.Equal(new Rectangle(0, 140, 140, 140), bubble.FrameRect);
            Step(bubble, 1);
            Assert.Equal(0, bubble.LoopNumber);
            // Row 1 holds frames 2 and 3. Going from 3 wraps back to 2 and counts one loop, so
            // LoopNumber goes from 0 to 1.
            Step(bubble, 1);
            Assert.Equal(1, bubble.LoopNumber);
            Assert.Equal(2, bubble.CurrFrame);
            // With fps at 0, three steps leave the frame where it was.
            bubble.fps = 0;
            Step(bubble, 3);
            Assert.Equal(2, bubble.CurrFrame);
        }

        [Fact]
        public void NamedAnimationsPlayTheirRangeForTheirLoops()
        {
            Sprite character = new Sprite(1, 10, 160, 270, 10, 10f);
            character.AddAnimation("walk", 0, 5, true, Color.White);
            character.AddAnimation("jump", 6, 10, false, Color.White);
            // A non-looping animation starts with LoopNumber 1.
            character.PlayAnimation("jump");
            Assert.Equal(1, character.LoopNumber);
            // Four steps go 6 → 7 → 8 → 9 → 10. Frame 10 is the first of row 1 in a ten-to-a-row
            // sheet, at (0, 270).
            Step(character, 4);
            Assert.Equal(10, character.CurrFrame);
            Assert.Equal(new Rectangle(0, 270, 160, 270), character.FrameRect);
            // Past its end, "jump" stays on frame 10 with LoopNumber 0, yet it still reports as
            // playing.
            Step(character, 3);
            Assert.Equal(10, character.CurrFrame);
            Assert.Equal(0, character.LoopNumber);
            Assert.True(character.IsAnimationPlaying("jump"));

            // With -1 loops, "walk" cycles frames 0 to 5 (six frames) without counting down. 13
            // steps give 13 mod 6 = 1, and LoopNumber stays -1.
            character.PlayAnimation("walk", -1);
            Step(character, 13);
            Assert.Equal(1, character.CurrFrame);
            Assert.Equal(-1, character.LoopNumber);

            // A looping animation for one loop ends back on its first frame.
            Sprite boy = new Sprite(1, 4, 280, 320, 4, 10f);
            boy.AddAnimation("swat", 5, 12, true, Color.White);
            boy.PlayAnimation("swat");
            // Seven steps go 5 → 12 with the single loop still unspent.
            Step(boy, 7);
            Assert.Equal(12, boy.CurrFrame);
            Assert.Equal(1, boy.LoopNumber);
            // The first of these three steps wraps 12 back to 5 and spends the loop, and the other
            // two leave it there.
            Step(boy, 3);
            Assert.Equal(5, boy.CurrFrame);
            Assert.Equal(0, boy.LoopNumber);

            // An unknown name goes back to row 0 once, and then lets it run.
            boy.PlayAnimation("NONE");
            Assert.Equal(0, boy.CurrFrame);
            Assert.False(boy.IsAnimationPlaying("swat"));
            // Two steps at 10 fps take row 0 from frame 0 to 2, and the second
            // PlayAnimation("NONE") leaves it there.
            Step(boy, 2);
            boy.PlayAnimation("NONE");
            Assert.Equal(2, boy.CurrFrame);
        }

        [Fact]
        public void SpriteRectFollowsPositionOriginAndScale()
        {
            Sprite sprite = new Sprite(1, 2, 100, 50, 2, 10f);
            sprite.Position = new Vector2(200, 100);
            sprite.Origin = new Vector2(50, 25);
            sprite.SetScale(2, 0.5f);
            // The origin is scaled before it is taken from the position: (50, 25) × (2, 0.5) =
            // (100, 12.5), and (200, 100) − (100, 12.5) = (100, 87.5), truncated to 87. The size
            // is 100 × 2 by 50 × 0.5, that is 200 by 25.
            Assert.Equal(new Rectangle(100, 87, 200, 25), sprite.SpriteRect);
        }

        [Fact]
        public void PolygonsCollideOnlyWhereTheirEdgesCross()
        {
            Polygon2D triangle = new Polygon2D(new Vector2(0, 0), new Vector2(10, 1), new Vector2(1, 10));
            Polygon2D crossing = new Polygon2D(new Vector2(4, 4), new Vector2(14, 6), new Vector2(6, 13));
            Polygon2D apart = new Polygon2D(new Vector2(20, 20), new Vector2(30, 21), new Vector2(21, 30));
            Polygon2D touching = new Polygon2D(new Vector2(10, 1), new Vector2(20, 3), new Vector2(12, 10));
            Assert.True(Collision.PolygonCollision(triangle, crossing));
            Assert.False(Collision.PolygonCollision(triangle, apart));
            // This triangle shares only the vertex (10, 1) with the first one, and that is not
            // counted as a collision.
            Assert.False(Collision.PolygonCollision(triangle, touching));
            // Upright and level edges cross as well, and still not where they only meet.
            Polygon2D square = new Polygon2D(new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10), new Vector2(0, 10));
            Assert.True(Collision.PolygonCollision(square, new Polygon2D(new Vector2(5, 5), new Vector2(15, 5), new Vector2(15, 15), new Vector2(5, 15))));
            // These two squares meet only at the corner (10, 10).
            Assert.False(Collision.PolygonCollision(square, new Polygon2D(new Vector2(10, 10), new Vector2(20, 10), new Vector2(20, 20), new Vector2(10, 20))));

            // Update turns the points about the centre (degrees) and then moves them.
            crossing.Rotation = 180;
            crossing.Position = new Vector2(100, 0);
            crossing.Update(null);
            // The centre of (4, 4), (14, 6), (6, 13) is (8, 7.667). Turned 180° about it, (4, 4)
            // goes to (12, 11.333), and the move of (100, 0) gives (112, 11.333).
            Assert.Equal(112, crossing.Points[0].X, 3);
            Assert.Equal(11.333f, crossing.Points[0].Y, 3);
            Assert.False(Collision.PolygonCollision(triangle, crossing));

            // Points added one by one turn about their centre too.
            Polygon2D added = new Polygon2D();
            added.AddPoint(new Vector2(4, 4));
            added.AddPoint(new Vector2(14, 6));
            added.AddPoint(new Vector2(6, 13));
            added.Rotation = 180;
            added.Position = new Vector2(100, 0);
            added.Update(null);
            // A polygon built point by point gives the same first point as the one built from the
            // constructor's points.
            Assert.Equal(crossing.Points[0], added.Points[0]);
        }

        [Fact]
        public void MovementTurnsTheShortWayAndStopsShort()
        {
            // Seen from the object, the target lies at -3 rad; from 3 rad the short way is up.
            Vector2 target = -new Vector2((float)Math.Cos(-3), (float)Math.Sin(-3));
            // −3 rad is 3.283 rad once 2π is added, so from 3 rad the short way is +0.283. That is
            // capped at the 0.1 step, giving 3.1.
            Assert.Equal(3.1f, Movement.TurnToTarget(Vector2.Zero, target, 3f, 0.1f), 4);
            // A target 10 away is reached in steps of at most 3, so one call from 0 gives x = 3.
            Assert.Equal(3, Movement.MoveTarget(Vector2.Zero, new Vector2(10, 0), 3).X, 4);
            // Within 3 of the target the position is returned as it is, not moved onto the target,
            // and IsAtTarget reports true at a distance of 1.
            Assert.Equal(new Vector2(9, 0), Movement.MoveTarget(new Vector2(9, 0), new Vector2(10, 0), 3));
            Assert.True(Movement.IsAtTarget(new Vector2(9, 0), new Vector2(10, 0), 3));
        }

        [Fact]
        public void AnimationPlayerAppliesKeyframesInOrderAndWrapsTime()
        {
            // Two bones, with bone 1's parent being bone 0 (and -1 marking the root), and identity
            // bind and inverse-bind poses, so the skin transforms show only the keyframes.
            ModelSkinningData skeleton = new ModelSkinningData(new List<Matrix> { Matrix.Identity, Matrix.Identity },
                new List<Matrix> { Matrix.Identity, Matrix.Identity }, new List<int> { -1, 0 });
            ModelAnimation animation = new ModelAnimation(skeleton, TimeSpan.FromSeconds(1), new List<ModelKeyframe>
            {
                new ModelKeyframe(0, TimeSpan.Zero, Matrix.CreateTranslation(1, 0, 0)),
                new ModelKeyframe(1, TimeSpan.FromSeconds(0.5), Matrix.CreateTranslation(0, 1, 0)),
            });
            ModelAnimationPlayer player = new ModelAnimationPlayer();
            player.AddModelAnimation("wave", animation);
            player.StartAnimation("wave");
            // At 0.25 s only bone 0's keyframe has been reached. Bone 1 inherits its parent's x
            // translation of 1.
            player.Update(TimeSpan.FromSeconds(0.25), Matrix.Identity);
            Assert.Equal(new Vector3(1, 0, 0), player.skinTransforms[1].Translation);
            // At 0.75 s bone 1's keyframe at 0.5 s applies too, and combined with its parent it
            // gives (1, 1, 0).
            player.Update(TimeSpan.FromSeconds(0.5), Matrix.Identity);
            Assert.Equal(new Vector3(1, 1, 0), player.skinTransforms[1].Translation);
            // 1.25 s wraps to 0.25 s in the 1 s clip, so bone 1's keyframe no longer applies and
            // it goes back to (1, 0, 0).
            player.Update(TimeSpan.FromSeconds(0.5), Matrix.Identity);
            Assert.Equal(new Vector3(1, 0, 0), player.skinTransforms[1].Translation);
        }

        [Fact]
        public void PhysicsControllerAddsItsForceAndTorqueOnceABodyIsGiven()
        {
            PhysicsController controller = new PhysicsController();
            controller.Force = new Vector3(1, 2, 3);
            // Before Initialize there is no body, and this update neither throws nor counts toward
            // the force checked later.
            controller.UpdateController(0.1f);
            Body body = new Body();
            controller.Initialize(body);
            controller.UpdateController(0.1f);
            controller.Torque = new Vector3(0, 5, 0);
            controller.UpdateController(0.1f);
            // Only the two updates made with a body add the force: 2 × (1, 2, 3) = (2, 4, 6). The
            // torque, set before the last update, is added once.
            Assert.Equal(new Vector3(2, 4, 6), body.Force);
            Assert.Equal(new Vector3(0, 5, 0), body.Torque);
        }
    }

    /// <summary>
    /// The rules that need the graphics device, the input manager or the screen manager.
    /// </summary>
    [Collection("Game")]
    public class DeviceRuleTests
    {
        public DeviceRuleTests()
        {
            Harness.Reset();
        }

        private class Plain : Screen
        {
            /// <summary>
            /// Counts LoadContent calls, so a replaced screen can be seen to load exactly once.
            /// </summary>
            public int Loads;

            public Plain(bool popup)
            {
                IsPopup = popup;
            }

            public override void LoadContent()
            {
                Loads++;
            }
        }

        private static Sprite Square(GraphicsDevice device, Vector2 position, bool opaque)
        {
            // A 10 × 10 texture, all opaque white or all transparent, gives collisions whose
            // overlap can be worked out by hand.
            Texture2D texture = new Texture2D(device, 10, 10);
            Color[] pixels = new Color[100];
            Array.Fill(pixels, opaque ? Color.White : Color.Transparent);
            texture.SetData(pixels);
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.Position = position;
            return sprite;
        }

        [Fact]
        public void ScreensSwapToPopupsAndPagesAndAreReplaced()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.RunOneFrame();
                ScreenManager manager = game.screenManager;
                Plain page = new Plain(false), popup = new Plain(true), other = new Plain(false);
                manager.AddScreen("page", page);
                manager.AddScreen("popup", popup);
                manager.AddScreen("other", other);
                // AddScreen hands each screen its manager.
                Assert.Same(manager, page.ScreenManager);
                page.CurrentScreenState = Screen.ScreenState.Active;
                manager.SwapScreen("page", "popup");
                // Swapping to a popup leaves the page underneath as CoveredBy rather than sending
                // it off.
                Assert.Equal(Screen.ScreenState.CoveredBy, page.CurrentScreenState);
                Assert.Equal(Screen.ScreenState.TransitionOn, popup.CurrentScreenState);

                GameTime half = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.5));
                manager.Update(half);
                // 255 × 0.5 = 127.5, with the fraction dropped, so half a second brings the popup
                // half way on.
                Assert.Equal(127, popup.TransitionAlpha);
                manager.Update(half);
                manager.Update(half);
                Assert.Equal(Screen.ScreenState.Active, popup.CurrentScreenState);
                Assert.Equal(1f, popup.TransitionPosition);

                manager.SwapScreen("popup", "other");
                Assert.Equal(Screen.ScreenState.TransitionOff, popup.CurrentScreenState);
                manager.Update(half);
                // Two half-second updates take the popup fully off and bring the next screen to
                // Active.
                manager.Update(half);
                Assert.Equal(Screen.ScreenState.Hidden, popup.CurrentScreenState);
                Assert.Equal(Screen.ScreenState.Active, other.CurrentScreenState);

                Plain fresh = new Plain(false);
                // ReplaceScreen loads the new screen once and keeps the same key, so a later swap
                // to "other" brings in the new instance.
                manager.ReplaceScreen("other", "other", fresh);
                Assert.Equal(1, fresh.Loads);
                Assert.Contains("other", manager.Screens);
                manager.SwapScreen("popup", "other");
                Assert.Equal(Screen.ScreenState.TransitionOn, fresh.CurrentScreenState);
                Assert.Same(fresh, Harness.Field<Dictionary<string, Screen>>(manager, "screens")["other"]);
            }
        }

        [Fact]
        public void PerPixelCollisionNeedsOpaquePixelsOverlapping()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.RunOneFrame();
                GraphicsDevice device = game.GraphicsDevice;
                Sprite a = Square(device, new Vector2(0, 0), true);
                Assert.True(Collision.PerPixelCollision(a, Square(device, new Vector2(5, 5), true)));
                Assert.False(Collision.PerPixelCollision(a, Square(device, new Vector2(5, 5), false)));
                // The second square covers x = 10 to 19 and the first covers x = 0 to 9, so they
                // touch edge to edge without sharing a pixel.
                Assert.False(Collision.PerPixelCollision(a, Square(device, new Vector2(10, 0), true)));
                Assert.False(Collision.PerPixelCollision(a, Square(device, new Vector2(50, 50), true)));
                Sprite flipped = Square(device, new Vector2(5, 5), true);
                flipped.Effect = SpriteEffects.FlipHorizontally;
                // With an all-opaque texture the flip changes no pixels, so the overlap must still
                // be found when the mirrored path is used.
                Assert.True(Collision.PerPixelCollision(flipped, a));
            }
        }

        [Fact]
        public void SpriteTintAlphaBlendsAsStraightAlpha()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.RunOneFrame();
                Sprite white = Square(game.GraphicsDevice, new Vector2(100, 100), true);
                Color[] pixels = LibraryTests.Render(game, () =>
                {
                    game.screenManager.SpriteBatch.Begin();
                    white.Draw(game.screenManager.SpriteBatch, new Color(Color.White, 128));
                    game.screenManager.SpriteBatch.End();
                });
                // Straight alpha over black gives about 255 × 128 / 255 = 128. Passing (255, 255,
                // 255, 128) unchanged to SpriteBatch's default premultiplied blending would leave
                // 255.
                Color half = pixels[105 * 1280 + 105];
                Assert.InRange(half.R, 120, 136);
                Assert.Equal(half.R, half.B);
            }
        }

        [Fact]
        public void MenusWrapAndThumbSticksFireOnCrossingAndRepeatOnATimer()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.RunOneFrame();
                InputManager input = game.input;
                MenuScreen menu = new MenuScreen();
                menu.ScreenManager = game.screenManager;
                menu.menuEntries = new List<MenuEntry> { new MenuEntry(0, "a"), new MenuEntry(1, "b"), new MenuEntry(2, "c") };
                Harness.Hold(Keys.Up);
                // Up from entry 0 wraps to the last entry, 2.
                input.Update(new GameTime());
                menu.HandleMenuInput();
                Assert.Equal(2, menu.selectedEntry);
                Harness.Hold();
                // An update with no key held comes between the two presses, so Down counts as a
                // new press. From 2 it wraps to 0.
                input.Update(new GameTime());
                Harness.Hold(Keys.Down);
                input.Update(new GameTime());
                menu.HandleMenuInput();
                Assert.Equal(0, menu.selectedEntry);
                Harness.Hold();

                // Builds a pad state with only the left stick set, so each check concerns one
                // stick.
                GamePadState Stick(float x, float y)
                {
                    return new GamePadState(new GamePadThumbSticks(new Vector2(x, y), Vector2.Zero), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
                }
                input.PrevGamePads[0] = Stick(0, 0.4f);
                input.GamePads[0] = Stick(0, 0.6f);
                // Going from 0.4 to 0.6 counts as a move up, 0.7 is never reached, and no move
                // down is reported.
                Assert.True(input.ThumbStickUp(PlayerIndex.One, false, -0.5f));
                Assert.False(input.ThumbStickUp(PlayerIndex.One, false, 0.7f));
                Assert.False(input.ThumbStickDown(PlayerIndex.One, false, 0.5f));
                input.PrevGamePads[0] = Stick(0, 0.6f);
                // With the stick at 0.6 in both states nothing moved, so nothing fires.
                Assert.False(input.ThumbStickUp(PlayerIndex.One, false, 0.5f));
                input.GamePads[0] = Stick(-0.6f, 0);
                // X going from 0 to -0.6 fires left.
                Assert.True(input.ThumbStickLeft(PlayerIndex.One, false, 0.5f));

                input.GamePads[0] = Stick(1, 1);
                // The timed check counts calls, as no time is passed in. It fires on the first
                // call, stays quiet for 15 calls and fires on the 17th.
                Assert.True(input.ThumbStickTimedUp(PlayerIndex.One, false));
                for (int i = 0; i < 15; i++)
                    Assert.False(input.ThumbStickTimedUp(PlayerIndex.One, false));
                Assert.True(input.ThumbStickTimedUp(PlayerIndex.One, false));
                input.GamePads[0] = Stick(1, 0);
                // Letting the stick off resets the count, so the next push up fires at once.
                Assert.False(input.ThumbStickTimedUp(PlayerIndex.One, false));
                input.GamePads[0] = Stick(1, 1);
                Assert.True(input.ThumbStickTimedUp(PlayerIndex.One, false));
            }
        }

        [Fact]
        public void PhysicsActorsMoveAndDrawInTheirOwnAxes()
        {
            // The world is shared, so this runs apart from the example, which makes its own.
            new PhysicsSystem().CollisionSystem = new CollisionSystem();
            PhysicsObject crate = new PhysicsObject("box", "lambert");
            float mass; Vector3 com; Matrix inertia, inertiaCoM;
            Harness.Field<CollisionSkin>(crate, "skin").GetMassProperties(new PrimitiveProperties(PrimitiveProperties.MassDistributionEnum.Solid,
                PrimitiveProperties.MassTypeEnum.Density, 1), out mass, out com, out inertia, out inertiaCoM);
            // The value fits a solid 10 × 10 × 10 box of density 1: mass 1000, and 1000 × (10² +
            // 10²) / 12.
            Assert.Equal(1000f / 12 * 200, inertiaCoM.M11, 1);
            crate.Move(new Vector3(0, 0, 2));
            crate.Update(new GameTime());
            crate.Update(new GameTime());
            // After two updates the body's velocity is exactly the vector given to Move.
            Assert.Equal(new Vector3(0, 0, 2), Harness.Field<Body>(crate, "body").Velocity);

            // A long box turned a quarter about Y keeps its length along its own X.
            BoxActor box = new BoxActor(Vector3.Zero, new Vector3(2, 1, 1));
            box.Body.MoveTo(Vector3.Zero, Matrix.CreateRotationY(MathHelper.PiOver2));
            Matrix world = (Matrix)typeof(BoxActor).GetMethod("GetWorldMatrix", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, null);
            // Turned +90° about Y, local X points along world −Z, and the box's length of 2
            // carries through the world matrix, giving −2.
            Assert.Equal(-2, Vector3.Transform(Vector3.UnitX, world).Z, 4);
        }

        [Fact]
        public void Camera2DPivotsAboutTheScreenCentreAndScales()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.RunOneFrame();
                Camera2D camera = new Camera2D(2, new Vector2(100, 50), 0);
                Matrix transform = camera.getTransform();
                // The screen centre maps to the camera's position, and an offset of 10 is doubled
                // by the scale of 2.
                Assert.Equal(new Vector2(100, 50), Vector2.Transform(ScreenManager.ScreenCenter, transform));
                Assert.Equal(new Vector2(120, 50), Vector2.Transform(ScreenManager.ScreenCenter + new Vector2(10, 0), transform));
                camera.Rotation = MathHelper.PiOver2;
                Vector2 turned = Vector2.Transform(ScreenManager.ScreenCenter + new Vector2(10, 0), camera.getTransform());
                Assert.Equal(100, turned.X, 3);
                // A quarter turn sends the doubled offset (20, 0) to (0, 20), giving (100, 70).
                Assert.Equal(70, turned.Y, 3);

                // A zoom over its whole time ends on the target's centre with the target's width in view.
                TimeSpan second = TimeSpan.FromSeconds(1);
                GameTime whole = new GameTime(TimeSpan.Zero, second);
                camera = new Camera2D(1, Vector2.Zero, 0);
                camera.Zoom(new Rectangle(100, 100, 640, 360), whole, second);
                // The target's centre is (100 + 320, 100 + 180) = (420, 280), and 1280 / 640 gives
                // a scale of 2.
                Assert.Equal(new Vector2(420, 280), camera.Position);
                Assert.Equal(2, camera.Scale, 4);
                camera.Zoom(new Rectangle(0, 0, 320, 180), whole, second);
                // A 320-wide target at the origin ends with its centre at (160, 90), and 1280 /
                // 320 gives a scale of 4.
                Assert.Equal(new Vector2(160, 90), camera.Position);
                Assert.Equal(4, camera.Scale, 4);
            }
        }
    }
}
