/*
 * Runs one fruit-throwing match from start to finish and holds all the state it shares.
 * StartTeamSelection checks the entry conditions, picks a rival school not yet played, tints the
 * uniforms and opens the selection screen. NewGame then builds the home team, spawns both teams'
 * fruit and bollers and enters pending. Update polls each frame: pending becomes ready once every
 * boller is waiting, and BeginGame starts play and a one-second game clock. While playing, the
 * winner property is checked every frame, and Win, Lose and Forfeit all finish in End, which
 * restores UI, music and state and despawns the match a second later.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fruitbol {
    public class FruitbolManager : MonoBehaviour, ISaver {

        /// <summary>
        /// States move through noGame, teamSelection, pending, ready and playing, and End always
        /// returns to noGame. Update does nothing in ready, where it waits for BeginGame. won is
        /// set just before Win or Lose calls End, which resets it to noGame in the same frame.
        /// </summary>
        public enum GameState {
            noGame,
            teamSelection,
            pending,
            ready,
            playing,
            won
        }

        public enum Winner {
            none,
            home,
            away
        }

        /// <summary>
        /// Passed to Influence.SetInfluence by Win and Lose; a forfeit changes no influence here.
        /// </summary>
        public const int winInfluence = 2;
        public const int loseInfluence = -1;

        /// <summary>
        /// Counted in game-clock seconds as time minus startTime. SetTime adds one second per real
        /// second, so the limit is reached after about two minutes of play.
        /// </summary>
        private const int maxTime = 120;
        /// <summary>
        /// Set in Awake; the other fruitbol classes reach the manager only through this field, so
        /// they use the last manager to wake.
        /// </summary>
        public static FruitbolManager instance;

        [Header("Agent Prefabs")]
        public FruitbolPineapple pineapplePrefab;
        public Boller bollerJalberoPrefab;
        public Boller bollerDorvodorPrefab;
        public Boller bollerJalberoFatPrefab;
        public Boller bollerDorvodorFatPrefab;

        [Header("UI")]
        public FruitbolPineappleMouseover pineappleMouseover;
        public BollerMouseover bollerMouseover;
        public FruitbolLaunchButton btnLaunch;

        [Header("Boller uniforms")]
        public Material matHomeJalbero;
        public Material matAwayJalbero;
        public Material matHomeDorvodor;
        public Material matAwayDorvodor;

        [Header("Lights")]
        public GameObject lights;

        [Header("Impact")]
        public ParticleSystem impact;

        /// <summary>
        /// ResetTime sets both to the same fixed moment, so only their difference matters to the
        /// winner rule and to End.
        /// </summary>
        public DateTime startTime;
        public DateTime time;

        public event Action OnGameEnd;
        public event Action OnNoCoach;

        private Team _home;
        private Team _away;

        private Gym _gym;

        public GameState gameState;

        /// <summary>
        /// One entry per team, each mapping a job type to its boller, so a team holds at most one
        /// boller per job. A team whose inner map is empty counts as knocked out.
        /// </summary>
        public Dictionary<Team, Dictionary<BollerStats.BollerJobType, Boller>> bollers = new Dictionary<Team, Dictionary<BollerStats.BollerJobType, Boller>>();
        /// <summary>
        /// Flat list of every spawned boller, used by CheckPending and cleared in NewGame.
        /// </summary>
        private List<Boller> allBollers = new List<Boller>();

        /// <summary>
        /// Fruit currently in play; a fruit that leaves the court removes itself here and adds its
        /// replacement through SpawnPineapple.
        /// </summary>
        public List<FruitbolPineapple> fruits = new List<FruitbolPineapple>();

        // used to record which schools you've played already
        private List<int> competedSchools = new List<int>();

        public Team home {
            get => _home;
        }

        public Team away {
            get => _away;
        }

        public Gym gym {
            get => _gym;
        }

        /// <summary>
        /// Returns none until both teams are spawned. Before maxTime only a wiped-out team decides
        /// the result. At or after maxTime the side with fewer KOs wins: 2 away KOs against 1 home
        /// gives home, and equal counts such as 1 and 1 also give home. With no KO at all it stays
        /// none.
        /// </summary>
        public Winner winner {
            get {
                if (!bollers.ContainsKey(_home) || !bollers.ContainsKey(_away)) {
                    return Winner.none;
                }
                if (time.Subtract(startTime).TotalSeconds >= maxTime) {
                    // KOs are counted over every Boller in the scene, not over the bollers map.
                    Boller[] allOnCourt = FindObjectsOfType<Boller>();
                    // this game has reached max time without total KO
                    if (allOnCourt.FirstOrDefault(b => b.isKO) != null) {
                        int homeKOs = allOnCourt.Count(b => b.isKO && b.isHomeTeam);
                        int awayKOs = allOnCourt.Count(b => b.isKO && !b.isHomeTeam);
                        // if there are more home bollers alive, you win
                        return awayKOs >= homeKOs ? Winner.home : Winner.away;
                    } else {
                        // no KOs, game is tied
                        return Winner.none;
                    }

                } else {
                    // in this game you need to have a dead team to have a winner
                    if (bollers[_home].Count == 0) {
                        return Winner.away;
                    } else if (bollers[_away].Count == 0) {
                        return Winner.home;
                    } else {
                        return Winner.none;
                    }
                }
            }
        }

        public bool done {
            get => winner != Winner.none;
        }

        public bool doingFruitbol {
            get => gameState != GameState.noGame;
        }

        /// <summary>
        /// The gym is looked up once here; pineapples look it up again on their own.
        /// </summary>
        private void Awake() {
            instance = this;
            gameState = GameState.noGame;
            _gym = FindObjectOfType<Gym>();
        }

        private void SpawnPineapples(Team team) {
            for (int i = 0; i < team.fruits.Length; i++) {
                SpawnPineapple(team, i);
            }
        }

        /// <summary>
        /// Moves the prefab itself to the slot's spawn point so that Instantiate's clone starts
        /// there. home must already be set, because GetSpawnPos compares the team with it.
        /// </summary>
        public void SpawnPineapple(Team team, int i) {
            pineapplePrefab.transform.position = FruitbolPineapple.GetSpawnPos(team, i);
            FruitbolPineapple newPineapple = Instantiate(pineapplePrefab);
            newPineapple.Init(team, i);
            fruits.Add(newPineapple);
        }

        /// <summary>
        /// Home bollers appear at a random point inside the locker room whose gender matches
        /// theirs, flattened to floor height. First throws if no such room exists.
        /// </summary>
        private Vector3 GetHomeSpawnLocation(BollerStats b) {
            LockerRoom lr = FindObjectsOfType<LockerRoom>().First(r => r.gender == b.gender);

            Vector3 pos = lr.GetComponent<Collider>().bounds.randomPoint();
            pos.y = 0;

            return pos;
        }

        /// <summary>
        /// Away bollers appear at a random point on the object tagged "fruitbol outside plane",
        /// flattened to floor height.
        /// </summary>
        private Vector3 GetAwaySpawnLocation() {
            Vector3 pos = GameObject.FindGameObjectWithTag("fruitbol outside plane").GetComponent<BoxCollider>().bounds.randomPoint();
            pos.y = 0;

            return pos;
        }

        /// <summary>
        /// Adds the team's map before filling it. Dictionary.Add throws if the team is already
        /// present, which is why NewGame clears bollers first. Each boller's prefab is chosen by
        /// gender and isFat, moved, cloned, then stored under its job type.
        /// </summary>
        private void SpawnBollers(Team team) {
            bollers.Add(team, new Dictionary<BollerStats.BollerJobType, Boller>());
            foreach (BollerStats b in team.bollers.Values) {
                Vector3 location = team.Equals(home) ? GetHomeSpawnLocation(b) : GetAwaySpawnLocation();
                Boller prefab;
                if (b.gender == Gender.f) {
                    prefab = b.isFat ? bollerDorvodorFatPrefab : bollerDorvodorPrefab;
                } else {
                    prefab = b.isFat ? bollerJalberoFatPrefab : bollerJalberoPrefab;
                }
                prefab.transform.position = location;
                Boller newBoller = Instantiate(prefab);
                newBoller.Init(b, team);
                bollers[team].Add(b.jobTitle.jobType, newBoller);
                allBollers.Add(newBoller);
            }
        }

        /// <summary>
        /// Zeroes the elapsed clock by setting time and startTime to one fixed value, then
        /// refreshes the gym.
        /// </summary>
        private void ResetTime() {
            StopCoroutine(SetTime());
            time = new DateTime(2016, 01, 01, 18, 00, 00);
            startTime = time;
            _gym.SetTime();
        }

        private void Update() {
            if (gameState == GameState.noGame || gameState == GameState.teamSelection) return;
            else if (gameState == GameState.pending) CheckPending();
            else if (gameState == GameState.playing) CheckWinner();
        }

        /// <summary>
        /// Runs every frame while pending. It turns ready only when every spawned boller's current
        /// task is WaitForFruitbolGame, then switches on the lights, the launch button and the
        /// floodlight sound. With no bollers it never leaves pending.
        /// </summary>
        private void CheckPending() {
            // when all the bollers are in place, go ahead with the game.
            if (allBollers.Count > 0) {
                Boller notReady = allBollers.FirstOrDefault(b => !(b.currentTask is Boller.WaitForFruitbolGame));
                if (notReady == null) {
                    gameState = GameState.ready;
                    lights.SetActive(true);
                    btnLaunch.gameObject.SetActive(true);
                    UISoundManager.instance.Play(UISoundManager.instance.floodlight);
                }
            }
        }

        /// <summary>
        /// State moves to won first, so Update stops calling this. Since winner is not none here,
        /// any result other than home is away and goes to Lose.
        /// </summary>
        private void CheckWinner() {
            if (winner != Winner.none) {
                gameState = GameState.won;
                if (winner == Winner.home) {
                    Win();
                } else {
                    Lose();
                }
            }
        }

        /// <summary>
        /// Game clock that adds one second per real second and refreshes the gym; the loop ends on
        /// its own once gameState leaves playing.
        /// </summary>
        IEnumerator SetTime() {
            while (gameState == GameState.playing) {
                yield return new WaitForSeconds(1f);
                time = time.AddSeconds(1);
                _gym.SetTime();
            }
        }

        /// <summary>
        /// Fails when the scenario calls for a gym coach and none is hired, raising OnNoCoach. It
        /// also fails quietly when no student can play or StudentManager lists no pineapples.
        /// </summary>
        private bool AllowFruitbol() {
            if (Scenario.ScenarioManager.currentScenario.AllowGymCoach() && !SpecialFacultyManager.instance.Has(SpecialFaculty.SpecialFacultyType.gymCoach)) {
                if (OnNoCoach != null) OnNoCoach();
                return false;
            }
            if (StudentManager.instance.canPlayFruitbol.Count() == 0) {
                return false;
            }
            if (StudentManager.instance.pineapples.Count == 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as StartTeamSelection, but without the AllowFruitbol checks and the forfeit.
        /// </summary>
        public void DebugFruitbol() {
            StartCoroutine(DelayedTeamSelection());
        }

        /// <summary>
        /// When the checks fail, the match is forfeited at once and no selection screen opens.
        /// </summary>
        public void StartTeamSelection() {
            if (AllowFruitbol()) {
                StartCoroutine(DelayedTeamSelection());
            } else {
                Forfeit();
            }
        }

        private void Win() {
            Influence.instance.SetInfluence(winInfluence);
            PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationWinFruitbol>();
            if (SteamAchievements.instance != null && SteamAchievements.instance.OnFruitbolWin != null) {
                SteamAchievements.instance.OnFruitbolWin(home);
            }
            End();
        }

        /// <summary>
        /// Uses the same notification as a forfeit, but also applies loseInfluence.
        /// </summary>
        private void Lose() {
            Influence.instance.SetInfluence(loseInfluence);
            PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationForfeitFruitbol>();
            End();
        }

        /// <summary>
        /// Ends with isForfeit true, so no influence changes and no winner message appears. The last
        /// match's teams are cleared first, so the winner read at its end is none.
        /// </summary>
        private void Forfeit() {
            bollers.Clear();
            PanelManager.instance.notificationPanel.AddNotification<Notification.NotificationForfeitFruitbol>();
            End(true);
        }

        private void End() {
            End(false);
        }

        /// <summary>
        /// Restores the normal UI and fires the tutorial max-time hook if the clock reached
        /// maxTime. It then sets noGame and schedules Despawn. The winner message appears only for
        /// a decided result that was not forfeited, and OnGameEnd is raised last.
        /// </summary>
        private void End(bool isForfeit) {
            lights.SetActive(false);
            ToggleTopUI(true);
            PanelManager.instance.fruitbolStatusUI.gameObject.SetActive(false);

            TimeSpan timespan = time.Subtract(startTime);
            if (timespan.TotalSeconds >= maxTime) {
                if (TutorialManager.instance.OnFruitbolMaxTime != null) {
                    TutorialManager.instance.OnFruitbolMaxTime();
                }
            }
            gameState = GameState.noGame;
            StartCoroutine(Despawn());
            _gym.ClearScore();
            FruitbolMusicManager.instance.EndGame();
            if (winner != Winner.none && !isForfeit) {
                string winningTeam = winner == Winner.away ? away.GetName() : home.GetName();
                WarningMessage.InitWarningMessage(Localizer.LookUp("fruitbol_winner", new List<string> { winningTeam }));
            }
            if (OnGameEnd != null) OnGameEnd();
        }

        /// <summary>
        /// Waits one second, then destroys every Boller and pineapple found in the scene, not just
        /// the ones in the lists.
        /// </summary>
        private IEnumerator Despawn() {
            yield return new WaitForSeconds(1f);
            foreach (Boller b in FindObjectsOfType<Boller>()) {
                Destroy(b.gameObject);
            }
            foreach (FruitbolPineapple p in FindObjectsOfType<FruitbolPineapple>()) {
                Destroy(p.gameObject);
            }
            gym.ClearScore();
        }

        /// <summary>
        /// The rival is chosen and recorded before selection, so the school counts as played even
        /// if the match never starts. The colors are set on shared materials, which tints every
        /// boller that uses them.
        /// </summary>
        IEnumerator DelayedTeamSelection() {
            yield return new WaitForSeconds(1f);
            int awayIndex = GetAwaySchool();
            _away = new Team(School.schools[awayIndex]);
            competedSchools.Add(awayIndex);

            // set the boller uniform colors
            Color homeColor = Scenario.ScenarioManager.currentScenario.GetSchool().GetColor();
            matHomeJalbero.SetColor("_RedColor", homeColor);
            matHomeDorvodor.SetColor("_RedColor", homeColor);
            matAwayJalbero.SetColor("_RedColor", away.school.GetColor());
            matAwayDorvodor.SetColor("_RedColor", away.school.GetColor());

            gameState = GameState.teamSelection;
            ToggleTopUI(false);
            StartCoroutine(SnapCameraToGym());
            PanelManager.instance.fruitbolSelectionScreen.gameObject.SetActive(true);
            FruitbolMusicManager.instance.PendingGame();
        }

        /// <summary>
        /// Tracks the gym for a single frame and then releases it, which jumps the camera there
        /// without keeping it locked.
        /// </summary>
        IEnumerator SnapCameraToGym() {
            PlanarCameraController.instance.StartTracking(gym.transform);
            yield return new WaitForEndOfFrame();
            PlanarCameraController.instance.StopTracking();
        }

        /// <summary>
        /// Hides the admin buttons, timeline, budget and objectives panels for a match and shows
        /// them again at the end.
        /// </summary>
        private void ToggleTopUI(bool show) {
            AdminButtons.instance.gameObject.SetActive(show);
            PanelManager.instance.timelinePanel.gameObject.SetActive(show);
            PanelManager.instance.budgetLabel.gameObject.SetActive(show);
            PanelManager.instance.scenarioObjectivesPanel.gameObject.SetActive(show);
        }

        /// <summary>
        /// Called with the chosen students and fruit once selection ends. Time is reset before
        /// pending so the clock starts at zero. _home is set before spawning because the spawn code
        /// compares teams with home, and the collections are cleared so SpawnBollers can Add each
        /// team again. away comes from DelayedTeamSelection.
        /// </summary>
        public void NewGame(BollerStats[] children, Fruit[] pineapples) {
            ResetTime();
            gameState = GameState.pending;
            _home = new Team(children, pineapples);
            allBollers.Clear();
            bollers.Clear();
            fruits.Clear();
            SpawnPineapples(home);
            SpawnPineapples(away);
            SpawnBollers(home);
            SpawnBollers(away);
            _gym.SetScore();
            PanelManager.instance.fruitbolStatusUI.Set();
        }

        /// <summary>
        /// Returns the first school index that is neither home nor already played. When the played
        /// list holds every school but one, it is cleared: with 4 schools and home at 0, after 1, 2
        /// and 3 it empties and 1 is chosen again. Returns -1 if nothing fits.
        /// </summary>
        private int GetAwaySchool() {
            // if we've played all the schools, don't track it anymore.
            if (competedSchools.Count == School.schools.Length - 1) {
                competedSchools.Clear();
            }

            for (int i = 0; i < School.schools.Length; i++) {
                // exclude the home team too
                if (!School.schools[i].Equals(Scenario.ScenarioManager.currentScenario.GetSchool()) && !competedSchools.Contains(i)) return i;
            }

            return -1;
        }

        /// <summary>
        /// Sends every boller in the scene to a random court, refreshes the score, starts the clock
        /// and switches to the full music.
        /// </summary>
        public void BeginGame() {
            gameState = GameState.playing;
            FindObjectsOfType<Boller>().ToList().ForEach(b => {
                b.currentTask = new Boller.GoToRandomCourt(b);
            });
            gym.SetScore();

            StartCoroutine(SetTime());
            FruitbolMusicManager.instance.BeginGame();
        }

        // implementing ISaver
        public string GetTag(object o) {
            return "fruitbolManager";
        }

        /// <summary>
        /// Only the played-school list is saved, and Load replaces it outright.
        /// </summary>
        public void Save() {
            ES2.Save(competedSchools, GetPath());
        }

        public void Load() {
            competedSchools = ES2.LoadList<int>(GetPath());
        }

        /// <summary>
        /// Easy Save path built from the save file plus a tag query; Save and Load share it.
        /// </summary>
        string GetPath() {
            return Util.saveFile + "?tag=" + GetTag(null);
        }
        // end ISaver

        public void DoImpact(Boller boller) {
            // Each impact gets its own particle instance at the boller, which the coroutine
            // overload destroys four seconds later.
            ParticleSystem imp = Instantiate(impact);
            imp.transform.position = boller.transform.position;
            StartCoroutine(DoImpact(imp));
        }

        IEnumerator DoImpact(ParticleSystem imp) {
            yield return new WaitForSeconds(4);
            Destroy(imp.gameObject);
        }
    }
}
