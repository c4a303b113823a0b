/*
 * Unit tests for engine parts the game does not reach. They cover state machines, JSON properties,
 * road paths, tile stacks, line collision, range tracking by ranged units and the wiring between
 * controller and view. Each test builds its own objects directly.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.MVC;
using LorbeRel.Path;
using LorbeRel.Progress;
using LorbeRel.World;
using Xunit;

namespace BeachRush.Tests
{
    /// <summary>
    /// The engine parts the game doesn't call.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// Gives the tests a concrete RangedUnit type with no behaviour of its own.
        /// </summary>
        private class Tower : RangedUnit
        {
        }

        private class TestView : IView
        {
            public event ViewEventHandler ViewEvent;

            public void Raise(long eventType)
            {
                // The event is invoked without a null check. It only works once a controller has
                // subscribed, which ControllerHearsItsViewsEvents shows the ControllerBase
                // constructor does.
                ViewEvent(this, new ViewEventArgs() { eventType = eventType });
            }
        }

        private class TestController : ControllerBase
        {
            /// <summary>
            /// Event types are recorded in the order they arrive.
            /// </summary>
            public List<long> Events = new List<long>();

            public TestController(IView view) : base(view, new ModelBase())
            {
            }

            public override void view_ViewEvent(object sender, ViewEventArgs args)
            {
                Events.Add(args.eventType);
            }
        }

        private static Road RoadAt(int u, int v)
        {
            return new Road() { U = u, V = v };
        }

        [Fact]
        public void SingleStateMachineStaysInItsStateAndGathersValues()
        {
            // A single-state machine keeps its one state across updates. The Gold amounts from
            // both updates add up: 3 + 2 = 5.
            FSMSingleState machine = new FSMSingleState("Only");

            machine.Update(ValuesContainer.CreateFor("Gold", 3));
            machine.Update(ValuesContainer.CreateFor("Gold", 2));

            Assert.Same(machine.State, machine.CurrentState);
            Assert.Equal("Only", machine.StateResolvingValues.NextState);
            Assert.Equal(5, machine.GetCurrentStateValueAmount("Gold"));
        }

        [Fact]
        public void ForcedTransitEntersAStateWithNoListedTransition()
        {
            FSM machine = new FSM(new[] { "A", "B", "C" }, "A") { TransitionTable = new TransitionTable() };
            // The only listed transition leaves A for B and needs Gold greater than 9, which is
            // never supplied. Transit("C") is therefore expected to enter C with no listed
            // transition.
            machine.TransitionTable.AddTransition("A", new ResolvingValues("B", new RequiredValuesContainer(), new ValuesContainer()));
            machine.TransitionTable["A"][0].RequiredValues.AddRequirement("Gold", Value.Create(9), RequiredExchange.Have, RequiredOperator.GreaterThan);

            machine.Transit("C");

            Assert.True(machine.IsInState("C"));
        }

        [Fact]
        public void PropertiesProviderReadsJsonAndFallsBackToTheDefault()
        {
            PropertiesProvider properties = new PropertiesProvider();
            // The JSON maps an entity name to its numeric properties. Speed is absent, so the
            // three-argument GetProperty returns the default 7.
            properties.Initialize("{\"Tower\": {\"Range\": 30000, \"Damage\": 12}}");

            Assert.Equal(30000, properties.GetProperty("Tower", "Range"));
            Assert.Equal(7, properties.GetProperty("Tower", "Speed", 7));
        }

        [Fact]
        public void RoadPathGoesOnAndTurnsOnlyAtADeadEnd()
        {
            SurfaceGrid grid = GridParser.ParseGridForLevel(1, string.Join(Environment.NewLine, "Roads", "LEVEL_1", "SIZE_5_1", "!--- -!"), GridParser.CreateTile);
            // The walker starts centered on cell (1,0) and heads east.
            Line walker = new Line(new Vector3D(GridPoint.CreateCenteredPointFromCoordinates(1, 0)), new Vector3D(1, 0, 0));
            RoadPathProvider path = new RoadPathProvider(new RoadProvider(grid), walker);

            // From (1,0) the path goes on east to (2,0). At (2,0), a dead end, the next point
            // turns back to (1,0).
            Assert.Equal(new GridIndex(2, 0), path.Next());
            walker.Position = new Vector3D(GridPoint.CreateCenteredPointFromCoordinates(2, 0));
            Assert.Equal(new GridIndex(1, 0), path.Next());
            // Off the road, or on a road with no road next to it, there is no next point.
            foreach (int u in new[] { 3, 4 })
            {
                walker.Position = new Vector3D(GridPoint.CreateCenteredPointFromCoordinates(u, 0));
                Assert.Null(path.Next());
            }
        }

        [Fact]
        public void TileStackPopsAndRemovesOnlyTheTilesItHolds()
        {
            SurfaceGrid grid = new SurfaceGrid(2, 1);
            // Every cell of the 2x1 grid gets one Land tile. The first Pop empties cell (0,0), and
            // Get then finds nothing.
            grid.Placer.InitializeSurfaceGrid(Surfaces.Land);
            TileStack<SurfaceTile> stack = grid.GetElementAt(new GridIndex(0, 0));

            Assert.NotNull(stack.Pop());
            Assert.Null(stack.Pop());
            Assert.Null(stack.Get());
            // Removing from cell (1,0) succeeds once. The second call finds no tile and returns
            // false.
            Assert.True(grid.Placer.RemoveTileAt(new GridIndex(1, 0)));
            Assert.False(grid.Placer.RemoveTileAt(new GridIndex(1, 0)));
        }

        [Fact]
        public void LineCollidesWithTheNearestEntitiesOnItsWay()
        {
            EntityTracer tracer = new EntityTracer();
            // Three roads lie on row 0 and one lies off the line at (2,2). They are added out of
            // order, so the expected results show sorting by distance along the line.
            Road near = RoadAt(1, 0), middle = RoadAt(2, 0), far = RoadAt(3, 0), aside = RoadAt(2, 2);
            foreach (Road road in new[] { far, aside, middle, near })
                tracer.Add(road);
            // The line starts at (5000,5000) and runs 40000 along x, east over row 0.
            Line line = new Line(new Vector3D(5000, 5000, 0), new Vector3D(40000, 0, 0));
            List<Directions.Direction> east = new List<Directions.Direction>() { Directions.Direction.East };

            List<EntityBase> firstTwo = new List<EntityBase>();
            // The last argument caps the number of hits. With 2 only the two nearest roads come
            // back; with 10 all three roads on the row do, and (2,2) never does.
            Collisions.CollideLineWithEntities(firstTwo, tracer.FindCollisions, new Grid(5, 3), east, line, new GridIndex(4, 0), new GridIndex(0, 0), 2);
            List<EntityBase> all = new List<EntityBase>();
            Collisions.CollideLineWithEntities(all, tracer.FindCollisions, new Grid(5, 3), east, line, new GridIndex(4, 0), new GridIndex(0, 0), 10);

            Assert.Equal(new EntityBase[] { near, middle }, firstTwo);
            Assert.Equal(new EntityBase[] { near, middle, far }, all);
        }

        [Fact]
        public void RangedUnitKeepsTheEntitiesInRangeAsItMoves()
        {
            EntityTracer tracer = new EntityTracer();
            Road first = RoadAt(3, 2), second = RoadAt(7, 2);
            tracer.Add(first);
            tracer.Add(second);
            // From (2,2) with range 15000 the tower reaches the road at (3,2) but not the one at
            // (7,2).
            Tower tower = new Tower() { U = 2, V = 2, Range = 15000 };
            tracer.Add(tower);
            Assert.Equal(new Entity[] { first }, tower.EntitiesInRange);
            // A range that reaches no corner still covers the unit's own cell.
            Tower close = new Tower() { U = 3, V = 2, Range = 1000 };
            tracer.Add(close);
            Assert.Equal(new Entity[] { first }, close.EntitiesInRange);
            tracer.RemoveEntity(close);
            tower.Move(new Vector3D(7, 0, 0));
            tower.Halt();
            Assert.Equal(7, tower.TargetX);

            // U is changed by hand, so the tracer is told through OnEntityMoving with the old and
            // new positions. At u=6 only the road at (7,2) is in range, and at u=10 none is.
            foreach (int u in new[] { 6, 10 })
            {
                Vector3D from = tower.GetPosition();
                tower.U = u;
                tracer.OnEntityMoving(tower, new MovedEventArgs() { From = from, To = tower.GetPosition() });
                Assert.Equal(u == 6 ? new Entity[] { second } : new Entity[0], tower.EntitiesInRange);
            }

            tracer.RemoveEntity(tower);
            // With both towers removed no grid-cell subscription remains, so removing a unit
            // undoes what adding a ranged unit registered.
            Assert.Empty(tracer.GridIndexSubscription);
        }

        [Fact]
        public void ControllerHearsItsViewsEvents()
        {
            TestView view = new TestView();
            TestController controller = new TestController(view);

            // The event type 4 raised on the view must reach the controller's handler unchanged.
            view.Raise(4);

            Assert.Equal(new long[] { 4 }, controller.Events);
        }
    }
}
