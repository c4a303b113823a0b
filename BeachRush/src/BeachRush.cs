/*
 * Runs one level of a flood-routing game: BRGameState parses the level, registers the grid, entity
 * tracer, ditch builder and road provider in the IoC container, and drives a state machine through
 * Tutorial, PreFlood, PostFlood and GameEnded. Each Update cuts the elapsed time, scaled by
 * fast-forward, into slices of at most a sixtieth of a second and passes each slice to the state
 * machine, the entities and the score. When PreFlood's progress is fulfilled, floods spawn at the
 * level's spawn points and move from ditch to ditch. A failed entry sets WaterSpilled, and a moat
 * event with no flood left outside a moat sets MoatFilled. DitchBuilder places and closes ditches,
 * and every placement moves the enemies.
 */
using BeachRush;
using LorbeRel;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Path;
using LorbeRel.Progress;
using LorbeRel.Root;
using LorbeRel.Time;
using LorbeRel.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LorbeRel.Merit;

namespace BeachRush
{
	/// <summary>
	/// Values, states and tables are looked up by the text of these keys, so changing a key's text
	/// breaks every lookup that uses it.
	/// </summary>
	public class BRStrings
	{
		public static readonly string PlayerAction = "PlayerAction";

		public static string ShopRewardSystem = "ShopRewardSystem";

		public static string AchievementRewardSystem = "AchievementRewardSystem";

		public static string CollectibleRewardSystem = "CollecitbleRewardSystem";

		public static readonly string WaterSpilled = "WaterSpilled";

		public static readonly string MoatFilled = "MoatFilled";

		public static readonly string CurrentFloodCount = "CurrentFloodCount";


		public static readonly string GameTransitionTable = "GameTransitionTable";

		public static readonly string Tutorial = "Tutorial";

		public static readonly string PreFlood = "PreFlood";

		public static readonly string PostFlood = "PostFlood";

		public static readonly string GameEnded = "GameEnded";

		/// <summary>
		/// Init passes this array to the game FSM as its state list, with Tutorial as the starting
		/// state.
		/// </summary>
		public static readonly string[] GameStates = { Tutorial, PreFlood, PostFlood, GameEnded };

		public static readonly string Time = "Time";

		public static readonly string Level = "Level";

		public static readonly string CP = "CP";

		public static string SandCastle = "SandCastle";

		public static string Flood = "Flood";


		public static string Destroy = "Destroy";

		public static string IdleState = "Idle";

		public static string DestroyingState = "Destroying";

		public static string DestroyedState = "Destroyed";

		public static string TutorialClosed = "TutorialClosed";

		public static string NeverShowTutorials = "NeverShowTutorials";

		public static string Pearls = "Pearls";

		public static string IncreaseDitchWidth = "IncreaseDitchWidth";

		public static string VisibleNextItemsCount = "VisibleNextItemsCount";

		public static string IncreaseDitchClosingSpeed = "IncreaseDitchClosingSpeed";

		public static string IncreaseCrossingAppearancePerc = "IncreaseCrossingAppearancePerc";

		public static string IncreaseCrossingBonusPerc = "IncreaseCrossingBonusPerc";

		public static string IncreaseFastForwardBonusPerc = "IncreaseFastForwardBonusPerc";

		public static string IncreaseHammerAndScoopChance = "IncreaseHammerAndScoopChance";

		public static string IncreaseTimeTillFloodPerc = "IncreaseTimeTillFloodPerc";

		public static string IncreaseCollectibleChance = "IncreaseCollectibleChance";

		public static string Stat_DitchesDug = "Stat_DitchesDug";

		public static string Stat_Crossings = "Stat_Crossings";

		public static string Stat_CrabsRemoved = "Stat_CrabsRemoved";

		public static string Stat_BonusDitches = "Stat_BonusDitches";

		public static string Stat_SecondsForwarded = "Stat_SecondsForwarded";

		public static string ShowingChapter = "ShowingChapter";



		public static readonly string DitchTransitionTable = "DitchTransitionTable";

		public static readonly string EntityFactory = "EntityFactory";

		public static readonly string ViewMediator = "ViewMediator";


		public static readonly string LoadingScreen = "LoadingScreen";

		public static readonly string Game = "Game";

		public static readonly string LevelSelection = "LevelSelection";

		public static readonly string Settings = "Settings";

		public static readonly string Achievements = "Achievements";

		public static readonly string Interstitial = "Interstitial";

		public static readonly string DebugSettings = "DebugSettings";

	}

	

	
	

	
	

	// -------------------------------------------------------------------------

	public class BRGameState : GameState, IScoreManipulators
	{
		/// <summary>
		/// The counter is static, so IDs keep rising across levels and instances; GetNewID returns
		/// the current value and then increments it, so the first ID is 0.
		/// </summary>
		private static long DitchesPlaced = 0;
		/// <summary>
		/// One sixtieth of a second in ticks, the largest time slice Update passes to the
		/// updateables.
		/// </summary>
		private static long frameTicks = GameTime.SecondsToTicks(0.016666666666666666);

		public static long GetNewID()
		{
			return DitchesPlaced++;
		}

		public static BRGameState Current
		{
			get { return IocContainer.GetStatic<BRGameState>(); }
		}

        public int StarsThisGame { get; set; }

        public int StarsGained { get; set; }

		#region ScoreManipulatorsImplementation

		/// <summary>
		/// Init creates the score and passes this state to it as its score manipulators.
		/// </summary>
		public Score CurrentScore;

        public BRLevel currentLevel;
        /// <summary>
        /// Init registers the tracer in the IoC container before it creates the DitchBuilder, whose
        /// constructor fetches it from there.
        /// </summary>
        private BREntityTracer entityTracer;
        private FSM gameMachine;
        private StateMachineContainer Updateables;
        /// <summary>
        /// StartLevel sets this flag, and the first Update that is not paused clears it after
        /// merging the player's values into Values.
        /// </summary>
        private bool FirstUpdate;
        private IPlayer player;
        private bool paused;

        public bool GameRunning { get; set; }

		public PearlDeterminer PearlScore {get;set;}

		public int CrossingCount { get; set; }

		public int BonusDitches { get; set; }

		public int EnemiesRemoved { get; set; }

		public int ItemsCollected { get; set; }

        bool isFastForward;
		public bool IsFastForward
		{
			get
			{
				return isFastForward;
			}
			set
			{
				// A true value is stored only while PreFlood or PostFlood is active; in Tutorial
				// or GameEnded it becomes false. gameMachine must already exist, which is why Init
				// sets this only after creating the FSM.
				isFastForward = value && (gameMachine.IsInState(BRStrings.PreFlood) || gameMachine.IsInState(BRStrings.PostFlood));
			}
		}

		public bool IsFlood
		{
			get
			{
				return gameMachine.IsInState(BRStrings.PostFlood);
			}
		}

        public event EventHandler GameStart;
        public event EventHandler FloodSpawn;

        public Nexts NextTiles { get; set; }

        public string Levels { get; set; }

		#endregion ScoreManipulatorsImplementation

		public long CurrentFloodTimeSeconds{
			get{
				// The cast truncates: a FloodTimeSeconds of 61 with a 10 percent upgrade gives
				// 67.1, which becomes 67.
				return (long)(this.CurrentLevel.FloodTimeSeconds*this.IncreasedFloodTimeFactor);
			}
		}

		public long TimeLeftTillFlood
		{
			get
			{
				if (gameMachine.IsInState(BRStrings.PreFlood))
				{
					// PreFlood's Time value is in ticks, and the conversion truncates to whole
					// seconds: with 75 seconds to flood and 20.7 seconds elapsed, this returns 55.
					return CurrentFloodTimeSeconds - (int)GameTime.TicksToSeconds (gameMachine.CurrentState.CurrentValues.GetValueAmount(BRStrings.Time));
				}
				else
				{
					return 0;
				}
			}
		}

        public BRLevel CurrentLevel {
			get { return currentLevel; }
            // entityTracer must exist before a level is assigned; each castle's flood event is
            // wired to OnMoatFilled, and castles and enemies become tracked entities.
            set
            {
                currentLevel = value;
                foreach (var sandCastle in currentLevel.SandCastles.Values)
				{
					sandCastle.OnFloodEnters += new EventHandler(OnMoatFilled);
					entityTracer.Add(sandCastle);
				}

                foreach (var enemy in currentLevel.Enemies)
				{
                    entityTracer.Add(enemy);
                }
            }
        }

		/// <summary>
		/// StartLevel overwrites this before calling Init.
		/// </summary>
		int currentlevelNumber = 1;

		public BRGameState ()
		{
		}

		/// <summary>
		/// The order of steps matters: the level is set before InitializeValuesContainer reads its
		/// spawn points and tutorials, the grid is registered before RoadProvider fetches it, and
		/// the FSM exists before IsFastForward is assigned.
		/// </summary>
		public override void Init ()
		{
			player = IocContainer.GetStatic<IPlayer> ();
            entityTracer = new BREntityTracer();
            IocContainer.Register(entityTracer);

			LevelParsing lineBasedLevel = new LevelParsing();
			BRLevel level = lineBasedLevel.ParseLevel(currentlevelNumber, Levels);
            this.CurrentLevel = level;

            // Collectibles are created after CurrentLevel is set, so the setter does not track
            // them; they are added to the tracer here.
            level.Collectibles = CollectibleSelector.CreateCollectibles(player.Collectibles, level.InitialEmptySpots);
            foreach (var collectible in level.Collectibles)
			{
                entityTracer.Add(collectible);
            }

            SurfaceGrid grid = level.Grid;
			IocContainer.Register (grid);

			DitchBuilder builder = new DitchBuilder(grid);
			IocContainer.Register(builder);
            lineBasedLevel.BuildDitches(builder);
			entityTracer.FinalizeUpdate ();

            // The handler is attached only after the level's ditches are built, so building them
            // never moves enemies.
            builder.DitchDug += new EventHandler(builder_DitchDug);

			RoadProvider provider = new RoadProvider(IocContainer.GetStatic<SurfaceGrid>());
            IocContainer.Register(provider);

            NextTiles = new Nexts(level.Pot);
			NextTiles.SetupNewNexts(15, level.Nexts);

			gameMachine = new FSM(BRStrings.GameStates, BRStrings.Tutorial);
            gameMachine.TransitionTable = IocContainer.GetStatic<TransitionTable>(BRStrings.GameTransitionTable);
            gameMachine.States [BRStrings.PreFlood].StateProgressFulfilled += new StateProgressFulfilledEventHandler(PreFlood_StateProgressFulfilled);
			gameMachine.States [BRStrings.PreFlood].StateEntered += new StateEnteredHandler (PreFlood_Entered);

            this.InitializeValuesContainer();

			paused = false;
			IsFastForward = false;
			EnemiesRemoved = 0;
			CrossingCount = 0;
			BonusDitches = 0;
			ItemsCollected = 0;

			CurrentScore = new Score (this);

			Updateables = new StateMachineContainer (Values);
            Updateables.Add("GameStateMachine", gameMachine);
            Updateables.Add("Entities", entityTracer);
			Updateables.Add ("Score", CurrentScore);

			GameTime.Start (0);
		}

        /// <summary>
        /// Raised by DitchBuilder.SpawnDitch after each successful placement, so every new ditch
        /// gives the enemies a move.
        /// </summary>
        void builder_DitchDug(object sender, EventArgs e)
        {
            this.MoveEnemies();
        }

		/// <summary>
		/// Replaces Values completely. CurrentFloodCount starts at the number of spawn points.
		/// TutorialClosed starts at 1 unless the level has tutorials and the player's
		/// NeverShowTutorials value is 0.
		/// </summary>
		private void InitializeValuesContainer()
		{
            this.Values = new ValuesContainer();
			Values.AddNewValue(BRStrings.MoatFilled, Value.Create(0, Scope.SceneLifetime));
			Values.AddNewValue(BRStrings.WaterSpilled, Value.Create(0, Scope.SceneLifetime));
			int floodSpots = currentLevel.SpawnPoints.Count;
			Values.AddNewValue(BRStrings.CurrentFloodCount, Value.Create(floodSpots, Scope.SceneLifetime));
			bool hasTutorials = CurrentLevel.Tutorials.Count > 0 && player.Values.GetValueAmount(BRStrings.NeverShowTutorials) == 0;
			Values.AddNewValue(BRStrings.TutorialClosed, Value.Create(hasTutorials ? 0 : 1, Scope.SceneLifetime));
		}

		/// <summary>
		/// Player values are merged on the first Update rather than here, because Init replaces
		/// Values.
		/// </summary>
		public void StartLevel(int level)
		{
			FirstUpdate = true;
			GameRunning = true;
			currentlevelNumber = level;
            this.Init();
		}

		public void End()
		{
			GameRunning = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Unpause()
		{
			paused = false;
		}

		public bool IsGameOver()
		{
			return gameMachine.IsInState(BRStrings.GameEnded);
		}

		public bool HasWon()
		{
			// Only OnMoatFilled sets MoatFilled to 1.
			return Values.GetValueAmount(BRStrings.MoatFilled) == 1;
		}

		/// <summary>
		/// A value of -1 bases the bonus on the time that was still left. Either way PreFlood's
		/// Time jumps to the full flood time, which meets the PostFlood requirement.
		/// </summary>
		public void ForceFlood(long timeTillFlood = -1)
		{
            if (timeTillFlood == -1)
            {
                // The remaining time must be read before PreFlood's Time is moved to the full
                // flood time, because after that TimeLeftTillFlood would be 0. With 75 seconds to
                // flood and 20 elapsed, 55 is passed on.
                timeTillFlood = this.TimeLeftTillFlood;
            }
            // Outside PreFlood, Time is left as it is, but the bonus is still set below.
            if (gameMachine.IsInState(BRStrings.PreFlood))
                gameMachine.CurrentState.CurrentValues.SetValue(BRStrings.Time, GameTime.SecondsToTicks(this.CurrentFloodTimeSeconds));
 
            this.CurrentScore.SetForceFloodBonus(timeTillFlood, CurrentFloodTimeSeconds);
		}

		public override void Update (ValuesContainer addedValues)
		{
			// A paused game also postpones the first-update merge of player values.
			if (paused)
				return;
			
			if (FirstUpdate)
			{
				this.Values.AddValues(player.Values);
				FirstUpdate = false;
			}

			
			if (GameRunning && !gameMachine.IsInState(BRStrings.Tutorial))
			{
				ValuesContainer toAdd;
				// Outside PreFlood and PostFlood the setter keeps IsFastForward false, so the
				// factor applies only while the flood timer or the floods are running.
				long delta = GameTime.CurrentDeltaTicks * (IsFastForward ? Score.FastForwardFactor : 1);
				
				while (delta > 0)
				{
					// Without fast-forward, a delta of 2.5 frames gives three updates: one frame,
					// one frame, then half a frame. A delta of exactly one frame gives a single
					// update, and a delta of 0 gives none.
					if (delta > frameTicks)
					{
						delta -= frameTicks;
						toAdd = ValuesContainer.CreateFor(BRStrings.Time, frameTicks);
					}
					else
					{
						toAdd = ValuesContainer.CreateFor(BRStrings.Time, delta);
						delta = 0;
					}

					Updateables.Update(toAdd);
				}
			}
			else
			{
				// In Tutorial, or when the game is not running, the updateables still run, but
				// with an empty container, so no Time advances.
				Updateables.Update(new ValuesContainer());
			}
		}

		public List<Flood> SpawnFloods ()
		{
			SurfaceGrid grid = IocContainer.GetStatic<SurfaceGrid> ();
			var tracer = IocContainer.GetStatic<BREntityTracer>();

			List<Flood> floodEntities = new List<Flood> ();

			foreach (var spawn in this.CurrentLevel.SpawnPoints) {

				Flood currentFlood = new Flood ();
				// A decimal percentage reduction: with IncreaseDitchWidth at 20, a speed of 100
				// becomes 80, and any fraction is truncated. Values already holds the player's
				// values after the first update.
				currentFlood.Speed = (long)(currentFlood.Speed * (1m - base.Values.GetValueAmount(BRStrings.IncreaseDitchWidth) / 100m));

				GridPoint surfacePos = GridPoint.CreateCenteredPointFromGridIndex (spawn);
				surfacePos.Y += (Grid.ElementYSize - 10) / 2;
				Vector3D currentPos = new Vector3D (surfacePos);

				currentFlood.SetPosition (currentPos);

				floodEntities.Add (currentFlood);
				currentFlood.Initialize ();
                // Each flood is initialized and tracked before it enters its road, and its Moved
                // handler is attached before that entry.
                tracer.AddNew(currentFlood);
				currentFlood.Moved += new MovedEventHandler(this.OnFloodMove);

				var road = IocContainer.GetStatic<RoadProvider>().GetRoad(((GridIndex)surfacePos).U, ((GridIndex)surfacePos).V, -1);

				(road as Ditch).EnterFlood(currentFlood);

                // The event is raised once per flood, with that flood as the sender.
                if (this.FloodSpawn != null)
                    this.FloodSpawn(currentFlood, EventArgs.Empty);
			}
			return floodEntities;
		}

		public void CloseTutorial()
		{
			// InitializeValuesContainer starts this value at 0 only when tutorials are to be
			// shown.
			Values.SetValue (BRStrings.TutorialClosed, 1);
		}

		private void PreFlood_Entered (object sender)
		{
			// The requirement to reach PostFlood is added when PreFlood is entered, so the
			// flood-time upgrade in effect at that moment fixes the threshold. ForceFlood sets
			// Time to exactly this value.
			var postState = (sender as State).GetResolvingValuesFor (BRStrings.PostFlood);
			postState.RequiredValues.AddRequirement (BRStrings.Time, Value.Create(GameTime.SecondsToTicks(this.CurrentFloodTimeSeconds)));

            if (this.GameStart != null)
                this.GameStart(this, EventArgs.Empty);
		}

		private void PreFlood_StateProgressFulfilled (object sender, StateProgressFulfilledEventArgs args)
		{
            // The returned list is discarded; the floods remain reachable through the tracer.
            SpawnFloods();
		}


		private void OnFloodMove(object sender, MovedEventArgs args)
		{
			var fromIndex = (args.From as GridPoint).Index;
			var toIndex = (args.To as GridPoint).Index;
			var flood = sender as Flood;
			// Only moves that cross into a new grid cell, made by a flood that is still alive, are
			// handled; moves within a cell are ignored.
			if (!fromIndex.Equals(toIndex) && flood.IsAlive())
			{
				RoadProvider provider = IocContainer.GetStatic<RoadProvider>();


				Ditch fromRoad = provider.GetRoad (fromIndex.U, fromIndex.V, -1) as Ditch;
				fromRoad.FloodLeaves (flood);
				// Bonus ditches and full crossings are counted each time a flood leaves one, both
				// on this state and in the player's statistics.
				if (fromRoad.IsPermanent) {
					BonusDitches++;
					player.AddToStatistic(BRStrings.Stat_BonusDitches, 1);
				}
				if (fromRoad.PathType == PathTypes.Crossing && fromRoad.IsFullyFlooded) {
					CrossingCount++;
					player.AddToStatistic(BRStrings.Stat_Crossings, 1);
				}
				var toRoad = provider.GetRoad (toIndex.U, toIndex.V, -1);

				bool hasConflict = false;
				if (toRoad == null)
				{
					// A cell without a road accepts the flood only if a sand castle there takes
					// it; otherwise the water spills.
					hasConflict = !(CurrentLevel.SandCastles.ContainsKey(toIndex) && CurrentLevel.SandCastles[toIndex].AddFlood(flood));
				}
				else
				{
					hasConflict = !(toRoad as Ditch).EnterFlood(flood);
				}

				if (hasConflict)
				{
					base.Values.SetValue (BRStrings.WaterSpilled, 1);
                    TalbeVan.Log("Water spilled! You lose!");
					IsFastForward = false;
                    // Pearls are still determined on a loss, but the stars returned are discarded
                    // and StarsThisGame is set to 0.
                    this.PearlScore = new PearlDeterminer (this.currentLevel, this.CurrentScore);
                    this.PearlScore.DetermineStars ();
                    this.StarsThisGame = 0;
					flood.Destroy ();
				}
			}
		}



		private void OnMoatFilled (object sender, EventArgs e)
		{
			// With two spawn points this value goes from 2 to 1 to 0. The win, however, is decided
			// by counting tracked floods that are not in a moat, not by this value.
			Values.GetValue (BRStrings.CurrentFloodCount).Amount--;
			int goals = entityTracer.Entities.Count(x => x is Flood && ! (x as Flood).InMoat);
			if (goals == 0)
			{
				IsFastForward = false;
				Values.SetValue (BRStrings.MoatFilled, 1);
                TalbeVan.Log("Moat filled! You won!");

				CurrentScore.LevelCompleted = true;
                this.PearlScore = new PearlDeterminer(this.currentLevel, this.CurrentScore);
                this.StarsThisGame = this.PearlScore.DetermineStars();

                // AddStatistic returns StarsGained, and that amount is added to the player's
                // Pearls.
                this.StarsGained = player.LevelStats.AddStatistic(currentLevel.LevelNumber, (int)this.CurrentScore.TotalScore, StarsThisGame);
                player.Values.AddValueAmount(BRStrings.Pearls, StarsGained);
			}
		}

		public void TryNextAction(int p)
		{
			var next = NextTiles.GetNext(p, true);
			if (next is NextPath)
            {
                Console.WriteLine(string.Format("Place next : {0}, {1}", Directions.DirectionsCharacter[(next as NextPath).ToDirections], (next as NextPath).ToDirections));
            }
            else if (next is BlueScoop)
            {
                Console.WriteLine("Next is crab scoop!");
            }

			// The result of the action is not used.
			var result = next.TryAction (null); 
        }

        /// <summary>
        /// Both passes share one list, so each enemy moves at most once per ditch dug: first
        /// without turning around, then with turning allowed.
        /// </summary>
        private void MoveEnemies()
        {
            var moved = new List<BREntity>();
            this.MoveEnemy(false, moved);
            this.MoveEnemy(true, moved);
		}

        private void MoveEnemy(bool mayTurnAround, List<BREntity> movedEnemies)
        {
            int oldresult = -1;
            int result = 0;

            // Sweeps repeat until one moves no enemy, because a blocked enemy can become free once
            // another moves. If A is blocked by B, the first sweep moves B, the second moves A,
            // and the third moves none and stops. oldresult starts at -1, so at least one sweep
            // always runs.
            while (oldresult != result)
            {
                oldresult = result;
                foreach (var enemy in currentLevel.Enemies)
                {
                    if (!enemy.IsAlive())
                    {
                        TalbeVan.Log("This enemy is dead: " + enemy.U + ", " + enemy.V);
                        continue;
                    }

                    if (enemy.isMoveable && !movedEnemies.Contains(enemy) && enemy.Move(mayTurnAround))
                    {
                        result++;
                        movedEnemies.Add(enemy);
                    }
                }
            }
        }

		public bool CanInteractAtIndex(GridIndex index, InteractionType typeOfInteraction)
		{

			var enemy = this.GetEnemyAtIndex(index);

			return enemy != null && enemy.CanInteract(typeOfInteraction);
		}

		public bool InteractEntity(GridIndex index, InteractionType typeOfInteraction)
		{
			var enemy = this.GetEnemyAtIndex(index);
			// A successful interaction counts as a removed enemy, and FinalizeUpdate runs on the
			// tracer at once rather than waiting for the next update.
			if (enemy != null && enemy.Interact(typeOfInteraction))
			{
				this.EnemiesRemoved++;
				this.entityTracer.FinalizeUpdate();
				return true;
			}
			return false;
		}

        /// <summary>
        /// If several live enemies share the index, the last one in the level's enemy list is
        /// returned; dead enemies are skipped.
        /// </summary>
        private BREntity GetEnemyAtIndex(GridIndex index)
        {
			BREntity result = null;
			foreach (var enemy in currentLevel.Enemies)
			{
				if (!enemy.IsAlive())
					continue;
				if (enemy.GetPositionGridIndex().Equals(index))
				{
					result = enemy;
				}
			}

            return result;
        }

		public double IncreasedFloodTimeFactor {
			get {
				// Reads player.Values directly rather than the merged Values, so it works before
				// the first update. Dividing by 100d avoids integer division: an upgrade of 50
				// gives 1.5.
				var result = 1d + player.Values.GetValueAmount (

					BRStrings.IncreaseTimeTillFloodPerc) / 100d;

				return result;

			}
		}
	}

	// -------------------------------------------------------------------------

	public class BREntityTracer : EntityTracer
	{
		public BREntityTracer ()
		{

		}

		/// <summary>
		/// Every tracked entity receives the same time slice; FinalizeUpdate runs once after all of
		/// them.
		/// </summary>
		public override void Update (ValuesContainer values)
		{
			foreach (var entity in Entities)
				entity.Update (values);

			FinalizeUpdate ();
		}

	}

	// -------------------------------------------------------------------------

	public class DitchBuilder
	{
		public static DitchBuilder Current
		{
			get { return IocContainer.GetStatic<DitchBuilder> (); }
		}
		private BRGameState gameState;
		private SurfaceGrid grid;
        private BREntityTracer tracer;
		public static bool IsCrabWalkingAllowed (GridIndex index)
		{
			return IocContainer.GetStatic<DitchBuilder> ().IsTileFree (index);
		}
		public event EventHandler DitchDug;

		/// <summary>
		/// The BRGameState and BREntityTracer are fetched from the container at construction, so
		/// both must be registered before a builder is created.
		/// </summary>
		public DitchBuilder (SurfaceGrid grd)
		{
			gameState = IocContainer.GetStatic<BRGameState> ();
			tracer = IocContainer.GetStatic<BREntityTracer>();
			grid = grd;
		}

		#region DigDitch
		public bool CheckRemoveDitch (GridIndex entry)
		{
			return RemoveDitch (entry, true) > -1;
		}


		/// <summary>
		/// Returns -1 for the bottom row, for a cell that holds no ditch, and for a ditch that is
		/// flooded or permanent. Otherwise it returns the ditch's destroy time and, unless
		/// justCheck is set, closes the ditch. CheckRemoveDitch treats any result above -1,
		/// including 0, as removable.
		/// </summary>
		public double RemoveDitch(GridIndex entry, bool justCheck = false)
		{
			if(entry.V >= grid.Height - 1)
			{
				return -1;
			}

			var tileStack = grid.GetElementAt(entry);
			var content = tileStack.GetTileContent();

            var ditch = content as Ditch;
            if (ditch != null)
            {
                if (ditch.IsFlooded || ditch.IsPermanent)
                    return -1;

                if (!justCheck)
                {
                    ditch.CloseDitch();
                }

                return ditch.DitchDestroyTimeSeconds;
            }
		
			return -1;
		}

		public bool SpawnDitch (Ditch ditch)
		{
			if (!IsTileFree (ditch.GetPositionGridIndex ()))
				return false;
			
			var ditchTile = new ContentSurfaceTile (ditch);
			bool wasSuccessful;

			// DitchDug is raised before the ditch is added to the tracer, so enemies move before
			// the new ditch becomes a tracked entity.
			wasSuccessful = grid.Placer.PlaceTile (ditchTile);
			if (wasSuccessful)
			{
				if (this.DitchDug != null)
					this.DitchDug (ditchTile, EventArgs.Empty);
				
				tracer.AddNew(ditch);

				return true;
			}

			return false;
		}

		public bool IsDitchDiggingByPlayerAllowed(GridIndex entry)
		{
            // A temporary crossing open in all directions is built only to test placement; it is
            // never placed.
            Ditch ditch = Ditch.CreateDitch(entry, PathTypes.Crossing, Directions.AllDirectionsFlag, false);
			return 
				ditch.V < grid.Height - 1 && 
				IsTileFree (ditch.GetPositionGridIndex ()) &&
				grid.Placer.IsTilePlacementAllowed(
					new ContentSurfaceTile(ditch),
					null);
		}

		public bool SpawnDitchByPlayer(GridIndex entry, PathTypes pathType, long directions, bool isPlayer = true)
		{
			// The bottom row is closed only to the player; with isPlayer false, level building can
			// place ditches there.
			if (isPlayer && entry.V >= grid.Height - 1)
				return false;
			
			Ditch ditch = Ditch.CreateDitch (entry, pathType, directions, false);
			return SpawnDitch (ditch);
		}

		public void BuildRandomPlacedDitch(PathTypes pType, long directions)
		{
			// Tries at most 1000 random cells, using the player rules, and gives up without
			// signalling if none succeeds.
			for (int i = 0; i < 1000; i++)
			{
				var loc = GridIndex.CreateRandom(grid.Width, grid.Height - 1);
				if (this.SpawnDitchByPlayer(loc, pType, directions)) {
					return;
				}
			}
		}

		public bool IsTileFree(GridIndex index)
		{
			var road = IocContainer.GetStatic<RoadProvider>();
			IEntityProvider entities = IocContainer.GetStatic<BREntityTracer>();
			// A tile is free only if no tracked entity stands on it and its grid content is not a
			// Road.
			bool result = entities.FindOnGrid (index).Count == 0;
			result &= ! (grid.GetContent (index.U, index.V) is Road);
			return result;
		}
		#endregion DigDitch
	}
}
