/*
 * Runs a single-player island heist from one tick handler, using ScriptHookVDotNet and game
 * natives. The first tick builds a temple from props attached to root props, adds a map blip and
 * spawns five hostile guards. Coming near starts music and a wanted level. Pulling a lever plays a
 * scene that raises a vault carrying six loot stacks, and each stack is looted through a
 * synchronized grab scene whose handfuls add to a running take shown on screen. Losing the cops
 * pays the take into the player's money, while straying too far or dying resets the heist. The
 * helpers hand their newest object back through shared fields (temproprdr, objblip, tped), so a
 * caller must read that field before the next helper call replaces it.
 */
using System;
using System.Media;
using System.Windows.Forms;
using System.Collections.Generic;
using GTA;
using GTA.Native;
using GTA.Math;
using Font = GTA.Font;
using Point = System.Drawing.Point;

namespace IslandTempleHeist
{
    /// <summary>
    /// A ScriptHookVDotNet Script whose state is held entirely in instance fields, which the tick
    /// handler and the helpers below read and write. Most fields are used as state indexes, as
    /// handles to the last created entity, or as lists that the reset paths walk to delete
    /// entities.
    /// </summary>
    public class IslandTempleHeist : Script
    {
        /// <summary>
        /// Drawn once when the script object is built; GET_RANDOM_INT_IN_RANGE leaves out its upper
        /// bound, so the value is 0 or 1.
        /// </summary>
        private int _cis = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 2);
        private bool dharman = true;
        private Vector3 outpos;
        /// <summary>
        /// Gates the one-time approach message in mai state 1. State 1 clears it once the message
        /// is shown and sets it again when the player is 100 m or more away, and the death path
        /// sets it as well, so the message repeats on each new approach. entern also reads it to
        /// decide whether to build its interior.
        /// </summary>
        private bool init = true;
        private bool fucker = true;
        private int taai2 = -1;
        private bool bruhallow = true;
        private bool afetblaahahaha = true;
        private bool depo1done = false;
        private int ssc;
        private bool oncetroll = true;
        private bool timeranimationactive2;

        /// <summary>
        /// Gate for spawnpedtolist: while false, no ped is created and tped keeps whatever ped it
        /// held before.
        /// </summary>
        private bool sspawn = true;
        private bool lootingdisabled = false;
        private int drillingintthings;
        private int returnint = 0;
        private bool daw = false;
        private bool key3agg = false;
        private bool isspeaking = false;
        private string ttype2;
        private string ttype3;
        private int returntrollint = 0;
        /// <summary>
        /// Collects every ped spawned while atdl is true; entern then gives each of them a looping
        /// dance animation.
        /// </summary>
        private List<Ped> dp = new List<Ped>();
        private bool pridebool = false;
        private int vindex;
        private int helpttext = -1;
        private bool gashurt = false;
        private List<int> lindexlist = new List<int>();
        private List<int> lindexphaselist2 = new List<int>();
        private List<int> lindexphaselist = new List<int>();
        private bool alreadydoe = false;
        /// <summary>
        /// The shot glass and bottle that entern places at the bartender and plays in a frozen
        /// synchronized scene.
        /// </summary>
        private Prop sg;
        private Prop wb;
        private int hackeight = 5;
        private bool atip;
        private Blip vaultt1blip;
        private string vaultcontstring2;
        private int hackseven = 7;
        private bool atdl = false;
        private int hacksix = 6;
        private int hackfive = 3;
        private int playerentercashtrollyp2;
        private List<Prop> gatentablelist = new List<Prop>();
        private int hackfour = 2;
        private int hackthree = 0;
        private bool tr;
        private bool delc = false;
        private int hacktwo = 4;
        private System.Drawing.Color cayogreen = System.Drawing.Color.LawnGreen;
        private float cashspeedfloat;
        private int hackone = 1;
        private float spriteXselect = 0.326f;
        private int dindexphasenum;
        private List<int> dindexlist = new List<int>();
        private int timerindexanim2;
        private int allahsidc;
        private float spriteYselect = 0.358f;
        private int adsafsdfs;
        private bool gerome;
        private bool cashtrollyanimt2active = true;
        private bool lootcam = false;
        private int cashanimttrolly2index = -1;
        private bool backingasstr1 = false;
        private string cayos1 = "fingerprint_hacking_minigame_fingerprints_01_slice_02";
        private string cayos2 = "fingerprint_hacking_minigame_fingerprints_01_slice_05";
        private bool holding = false;
        /// <summary>
        /// Root cabinet of each vault room built by spawnv; clearall empties the list without
        /// deleting the props, which also sit in proplist2.
        /// </summary>
        private List<Prop> rootlist = new List<Prop>();
        private string cayos3 = "fingerprint_hacking_minigame_fingerprints_01_slice_01";
        private int dbai = -1;
        private Prop l3;
        private Prop l4;
        /// <summary>
        /// Loot stacks that spawnv places on its vault tables.
        /// </summary>
        private List<Prop> tlist = new List<Prop>();
        private string cayos4 = "fingerprint_hacking_minigame_fingerprints_01_slice_03";
        private string cayos5 = "fingerprint_hacking_minigame_fingerprints_01_slice_04";
        private string cayos6 = "fingerprint_hacking_minigame_fingerprints_01_slice_07";
        private bool discams = true;
        private string cayos7 = "fingerprint_hacking_minigame_fingerprints_01_slice_08";
        private string cayos8 = "fingerprint_hacking_minigame_fingerprints_01_slice_06";
        private bool cockactive = false;
        private int tl1i = -1;
        private Prop l5;
        private Prop l6;
        private Prop drillmodelprop;
        /// <summary>
        /// Trolley props that spawnv attaches in each vault room.
        /// </summary>
        private List<Prop> lootlist = new List<Prop>();
        private bool twostageanim = false;
        private int avicci;
        private Blip l5b;
        private Blip l6b;
        private Blip cam3b;
        private Blip cam4b;
        private Blip cam5b;
        private Blip cam6b;
        private Blip cam7b;
        private int randomcashammount;
        private Ped allahd2;
        private Prop termp;
        private bool camalerted;
        private bool use2 = false;
        private bool usped = false;
        private string drillpatern;
        private int randreward;
        private bool onlyonced;
        private Vector3 drinkp;
        private float drinkz;
        private int simpleanim = -1;
        private Prop lootbagprop;
        /// <summary>
        /// The path is relative to the game folder. Every MyIni.Read below reads this file again.
        /// Loot is compared as "Random" or, for a fixed loot type, in lower case.
        /// </summary>
        private IniFile MyIni = new IniFile(@"scripts/IslandTempleHeist.ini");
        private bool onwdri;
        private bool inc;
        private bool ftime;
        private bool dualanim = true;
        private string vaultcontstring3;
        private bool pae = false;
        private bool reqonce = true;
        /// <summary>
        /// Distance in metres under which the invisible hand prop counts as having reached the
        /// stack. createtablelootingscene sets 0.33 for gold and 0.45 for other loot, so the gold
        /// grab needs a closer reach.
        /// </summary>
        private float tablerangefloat2 = 0.45f;
        private bool firstanimationforcayodone = false;
        /// <summary>
        /// Distance in metres under which the hand prop counts as having reached the bag and a
        /// handful is credited; createtablelootingscene sets 0.36 for gold and 0.4 for other loot.
        /// </summary>
        private float bagrangefloat2 = 0.4f;
        private Blip depoblip;
        /// <summary>
        /// Set when the hand prop comes within tablerangefloat2 of the stack and cleared when a
        /// handful is credited, so each reach from stack to bag is counted only once.
        /// </summary>
        private bool handatstack = false;
        private Prop handcashpropasd;
        private int animationindexint;
        private int grindsoundint;
        private int ftimet;
        private bool key1agg = false;
        private bool twopr = false;
        private Prop drillproploq;
        private int second2;
        private bool da;
        private int mouthtimer;
        private bool trolleylooting1active = true;
        private bool invc;
        /// <summary>
        /// Set by a handful credited at the end of the grab scene. The looting machine then goes to
        /// its exit step (90), and step 100 clears it for the next stack.
        /// </summary>
        private bool lasthandful = false;
        /// <summary>
        /// The three trolleys from the latest spawnv call. They are kept so that the fallback at
        /// the end of spawnv can hide one of them by handle.
        /// </summary>
        private Prop ad;
        private Prop bd;
        private Prop cd;
        private bool cam1;
        private bool cam2;
        private bool cam3;
        private bool cam4;
        private bool cam5;
        private bool cam6;
        private bool cam7;
        private int tem3;
        private int whib;
        private bool haskeys;
        private Prop key1;
        private Prop key2;
        private int deleteswitch = -1;
        private int tlistval;
        /// <summary>
        /// While true, each tick shows the tap prompt for textlooting. Looting step 40 sets it and
        /// step 90 clears it.
        /// </summary>
        private bool showtapprompt = false;
        /// <summary>
        /// Plays the door sound from a file path relative to the game folder; it is created when
        /// the lever is used.
        /// </summary>
        private SoundPlayer soundPlayer;
        private string vmodel2;
        /// <summary>
        /// Reused for unrelated strings: the ped model set by rnd, the loot name used for blip
        /// labels, a trolley model in spawnv and a dance animation dictionary in entern. Each use
        /// sets it just before reading it, so a call such as rnd() must come before
        /// spawnpedtolist(vmodel, ...).
        /// </summary>
        private string vmodel;
        private int lindexnumber;
        private Ped ofped;
        private int heil;
        private bool drillingboxesactive = true;
        private int cashanimt1index2 = -1;
        private int preloadcashtrollyp2;
        private Vector3 loottpos;
        /// <summary>
        /// Temple props created in mai state 0. None of the reset paths here delete anything from
        /// this list, so the temple stays for the rest of the session.
        /// </summary>
        private List<Prop> permlist = new List<Prop>();
        /// <summary>
        /// Blip colour for the vault stacks. Only the Random loot draw in state 31 sets it; a fixed
        /// Loot setting keeps whatever value it already held.
        /// </summary>
        private BlipColor bc;
        /// <summary>
        /// Read by the helpttext machine to choose which tap prompt to show.
        /// </summary>
        private string vaultcontstring;
        private int camtime;
        private Vector3 al;
        private bool cs = true;
        private int displaytextcashindex = -1;
        /// <summary>
        /// Handle of the lever synchronized scene; state 31 polls its phase to tell when the pull
        /// is over.
        /// </summary>
        private int leverscene;
        private Prop paep;
        private Ped c1;
        private Ped c2;
        private Ped c3;
        private Ped c4;
        private Prop vaultt1prop;
        private int istime;
        private int scrmtimer;
        private Vector3 sapos;
        private int saindex2;
        private bool cleartasks;
        private Blip cam9b;
        private Blip cam8b;
        private Vector3 sarot;
        private string animindexi;
        private string panimi;
        private string proanimi;
        private Prop temprop;
        private bool delsimpphone;
        private float rotterm;
        private List<Ped> coppeds = new List<Ped>();
        private bool ina;
        private bool inb;
        private bool incr;
        /// <summary>
        /// Interior props from entern; clear and clearall delete them.
        /// </summary>
        private List<Prop> proplist = new List<Prop>();
        /// <summary>
        /// Vault-room root props from spawnv; clearall deletes them.
        /// </summary>
        private List<Prop> proplist2 = new List<Prop>();
        /// <summary>
        /// Millions digit of the on-screen take, which states 30 to 50 of the take counter display.
        /// </summary>
        private int millinttake;
        /// <summary>
        /// Colour code put in front of every number in the take text: "~w~" normally and "~g~" for
        /// 500 ms after the take grows.
        /// </summary>
        private string colorcash;
        /// <summary>
        /// totaltake as last seen by the flash machine; a later, larger totaltake starts a green
        /// flash.
        /// </summary>
        private int lastseentake;
        /// <summary>
        /// Every prop made by spawnattatchedprop, loot stacks included. The reset paths find the
        /// stacks in it by comparing each Model with bmodel, so other props in the list are kept.
        /// </summary>
        private List<Prop> attatchlist = new List<Prop>();
        /// <summary>
        /// Blips that the reset paths remove. spawnblip adds to it only when asked and never adds
        /// the temple blip.
        /// </summary>
        private List<Blip> objblips = new List<Blip>();
        private List<Blip> objblips2 = new List<Blip>();
        /// <summary>
        /// Guards and interior peds from spawnpedtolist; the reset paths delete its entries and
        /// then clear it.
        /// </summary>
        private List<Ped> pedlist = new List<Ped>();
        private Ped sped;
        private Prop lapt;
        private string panimi2;
        private int playergrabcashREALtrollyt1;
        private int lindexphasenum;
        /// <summary>
        /// Animation clip that the stack prop plays during a grab: "grab_gold" or "grab_cash".
        /// </summary>
        private string stackclip;
        /// <summary>
        /// Game time at which the take turned green; the flash ends 500 ms later.
        /// </summary>
        private int flashstarttime;
        /// <summary>
        /// When true, spawnproptolistrdr and spawnattatchedprop turn off collision on the props
        /// they make, overriding the collision argument.
        /// </summary>
        private bool nextnocollision = false;
        private string proanimi2;
        private int gateshotcount2;
        private List<Vehicle> vehlist = new List<Vehicle>();
        private int gateshotcount3;
        private int playergrabcashtrollyt2;
        private int cashanimt1int;
        /// <summary>
        /// Invisible prop carried in the player's left hand during a grab. Its position against the
        /// stack and the bag is what counts the handfuls.
        /// </summary>
        private Prop handcashprop;
        private Prop keycardpanelprop;
        /// <summary>
        /// Peds deleted by clearall; no code here adds to it except the null entry added in entern.
        /// </summary>
        private List<Ped> hostagepeds = new List<Ped>();
        private Vector3 upperpanel;
        private int playergrabcasht1;
        private List<Vehicle> vehlist2 = new List<Vehicle>();
        /// <summary>
        /// Animation dictionary for the table grab, which createtablelootingscene picks for gold or
        /// for cash-style loot.
        /// </summary>
        private string grabanimdict;
        private Blip crateb;
        private int pr2;
        private bool deco = false;
        private Prop laptopprop;
        private Prop depobocprop2;
        private int t1i;
        private int t2i;
        private int t3i;
        /// <summary>
        /// Blip of the stack being looted, removed when the grab finishes.
        /// </summary>
        private Blip grabstackblip;
        /// <summary>
        /// Thousands part of the on-screen take; take100int holds the three-digit part below it.
        /// </summary>
        private int takeint;
        private int take100int;
        /// <summary>
        /// The "TAKE" label, created once by take counter state 0 and drawn again on each later
        /// tick.
        /// </summary>
        private UIText takelabel;
        private bool animover;
        private int saindex3;
        private Ped bartenderped;
        private bool cam9;
        /// <summary>
        /// Loot type of the current grab: "Cash", "Weed", "Gold" or "Cocaine", the last being
        /// mapped from "Coke" by createtablelootingscene. It picks the prompt text and the amount
        /// per handful.
        /// </summary>
        private string textlooting;
        /// <summary>
        /// Bag prop used only inside the grab scenes; looting step 100 deletes it.
        /// </summary>
        private Prop bagprop;
        private bool case20ofdisplay;
        /// <summary>
        /// Take text, rebuilt and drawn on every tick by the take counter.
        /// </summary>
        private UIText cashmenu;
        private int removestufftimer;
        private WeaponHash gun;
        /// <summary>
        /// Stack prop being looted. It anchors every grab scene and is deleted when looting ends.
        /// </summary>
        private Prop grabstack;
        private int playerentercasht1;
        /// <summary>
        /// Exact take in dollars. State 5 adds it to the player's money when the heist is passed.
        /// </summary>
        private int totaltake;
        /// <summary>
        /// Number of stacks fully looted; step 90 adds one for each stack.
        /// </summary>
        private int lootcollected;
        private Blip termb;
        /// <summary>
        /// In the temple this is the lever prop, which state 3 tests for distance and animates.
        /// entern reuses the field for its loot or safe prop.
        /// </summary>
        private Prop lever;
        private Prop blp1;
        private Prop blp2;
        /// <summary>
        /// l1 to l6 are the six vault stacks made in state 31, and l1b to l6b are their blips.
        /// State 4 treats a stack that no longer exists as looted.
        /// </summary>
        private Prop l1;
        private Prop l2;
        private int playerexitcasht1;
        private Prop cashprop1;
        private int coptimer;
        private bool copsin = false;
        /// <summary>
        /// Checked after the main switch: above 1, a dead player triggers clear(). State 31 sets it
        /// to -1.
        /// </summary>
        private int mai2 = -1;
        private int wh;
        private bool vdoorop;
        private string cmod;
        private int whc;
        private Vehicle tveh;
        /// <summary>
        /// Last ped created by spawnpedtolist; callers read it right after the call, for example to
        /// give a guard a wander task.
        /// </summary>
        private Ped tped;
        /// <summary>
        /// Last prop created by spawnproptolistrdr or spawnattatchedprop; callers copy it into a
        /// named field before the next spawn replaces it.
        /// </summary>
        private Prop temproprdr;
        /// <summary>
        /// Index in the target list of the last prop added by spawnproptolistrdr.
        /// </summary>
        private int lastpropindex;
        private bool isnz;
        private float outhed1;
        private float outhed2;
        private Vehicle tveh2;
        /// <summary>
        /// Last blip created by spawnblip; state 31 copies it into l1b to l6b.
        /// </summary>
        private Blip objblip;
        private Blip cokeb;
        private Blip cashb;
        private bool enw;
        private int wept;
        private bool cam8;
        private int demoncoren;
        /// <summary>
        /// Flash machine for the take colour: 0 snapshots the take and turns the text white, 10
        /// waits for the take to grow, and 20 holds green for 500 ms before going back to 0.
        /// </summary>
        private int takeflashstate = -1;
        private Vector3 bp;
        private float bz;
        /// <summary>
        /// Table-grab machine. 30 to 50 set up the bag and scenes, 60, 70 and 80 are grab-speed
        /// tiers, and 90 and 100 play the exit and clean up. -1, and the -2 set before a grab
        /// starts, have no case, so the machine is idle.
        /// </summary>
        private int cashtablelooting1index2 = -1;
        private string tmh;
        private Prop coke;
        private Prop cash;
        private Prop crate;
        private bool upstolen;
        private Blip termoutb;
        private Prop g1;
        private Prop g2;
        private Prop g3;
        private bool v3l;
        private bool g2f;
        private bool g3f;
        private bool onfr;
        private bool b1l;
        private bool b2l;
        private string sidemodel;
        /// <summary>
        /// Take counter on screen. 0 creates the label, 10 shows "$0" until there is a take, and 20
        /// to 50 choose how the digits are padded.
        /// </summary>
        private int takecounterstate = -1;
        private int loc;
        private bool deb = false;
        private Vector3 frnt;
        private Vector3 bck;
        private int timepeds;
        private int bdai = -1;
        private bool bof;
        /// <summary>
        /// Main heist state. 0 builds the world, 1 waits for an approach, 2 to 4 cover entry,
        /// lever, vault and looting, 41 is held while grabbing, 5 waits for the wanted level to
        /// clear, and 6 handles abandoning.
        /// </summary>
        private int mai = 0;
        private bool uy;
        /// <summary>
        /// Prop that the following spawnattatchedprop calls attach to; it is reassigned before each
        /// group of attached props.
        /// </summary>
        private Prop rootprop;
        /// <summary>
        /// Root of the vault assembly, which carries the loot stacks. State 32 raises it, and the
        /// death path lowers it back to Z 7.2367.
        /// </summary>
        private Prop vdoor;
        private bool v1l;
        private bool v2l;
        private List<Ped> interiorpeds = new List<Ped>();
        private Blip l1b;
        private Blip l2b;
        private Blip l3b;
        private Blip l4b;
        private Blip tblp;
        private bool vlspawned;
        private bool alerted = false;
        private int gateshotcount = 0;
        private int playergrabcashREALtrollyt2;
        private int playerexittrollycasht2;
        private string grabbers;
        /// <summary>
        /// Wanted level forced on every tick while 0 or above; -1 turns the lock off.
        /// </summary>
        private int wnt = -1;
        private bool initb = false;
        private bool cowering;
        private bool tellopening;
        private int bhacktime;
        /// <summary>
        /// True from the start of a heist until it is passed, abandoned or ended by death. The
        /// death path reads it to decide whether to restore the guards and the vault.
        /// </summary>
        private bool heistactive = false;
        private int hei = -1;
        private bool opd = false;
        private bool sidelooted = false;
        /// <summary>
        /// Model name of the loot stacks. The reset paths delete attached props whose model matches
        /// it, and state 31 builds it from the Loot setting.
        /// </summary>
        private string bmodel = "0";
        private bool bhacked = false;
        /// <summary>
        /// Only subscribes onTick, so nothing is built until the first tick runs mai state 0.
        /// </summary>
        public IslandTempleHeist()
        {
            Tick += onTick;
        }
        /// <summary>
        /// Runs once per game tick. The switches below are independent state machines, and each is
        /// driven by its own index field: mai, takeflashstate, cashtablelooting1index2,
        /// cashanimt1index2, helpttext and takecounterstate. A value of -1, or any value with no
        /// case, leaves that machine idle.
        /// </summary>
        private void onTick(object sender, EventArgs e)
        {
            // Reapplied on every tick, so the wanted level cannot drop while wnt holds a value.
            // States 2, 3 and 4 keep it at 3 or higher.
            if (wnt > -1)
            {
                Game.Player.WantedLevel = wnt;
            }
            // Repeated on each tick while lootcam is true. The lever step and the grab steps turn
            // it on, and their last steps turn it off.
            if (lootcam)
            {
                Function.Call((Hash)0x79C0E43EB9B944E2, 2170722615u);
            }
            // Death handling covers every heist state past 1, that is while the approach, vault,
            // looting or escape is under way.
            if(mai > 1)
            {
                if (Game.Player.Character.IsDead)
                {
                    // Wait pauses the whole script, so no state machine below advances during
                    // these pauses.
                    Wait(3000);
                    // Removes loot stacks still listed in attatchlist; other temple props share
                    // that list and stay because their models differ from bmodel.
                    foreach (var attached in attatchlist)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, attached))
                        {
                            if (attached.Model == bmodel)
                            {
                                attached.Delete();
                            }
                        }
                    }
                    // The temple blip never enters objblips, so it stays on the map through this
                    // cleanup.
                    foreach (var blip in objblips)
                    {
                        if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, blip))
                        {
                            blip.Remove();
                        }
                    }
                    objblips.Clear();
                    foreach (var guard in pedlist)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, guard))
                        {
                            guard.Delete();
                        }
                    }
                    pedlist.Clear();
                    // clearall resets mai to 1 and takecounterstate to -1 and sets heistactive to
                    // false, so the value from before that call is kept for the check below.
                    bool heistwasactive = heistactive;
                    clearall();
                    Wait(4000);
                    lootcam = false;
                    while (Game.Player.Character.IsDead) Wait(50);
                    init = true;
                    // After a death during the heist, the music is stopped, the vault lowered and
                    // the guards spawned again.
                    if (heistwasactive)
                    {
                        music("HEI4_FIN_STOP_MUSIC");
                        Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", false);
                        // Sets the vault back to the Z that state 0 spawned it at, so a later
                        // lever pull can raise it again through state 32.
                        vdoor.Position = new Vector3(vdoor.Position.X, vdoor.Position.Y, 7.2367f);
                        // rnd sets vmodel to a guard model, and each call must come before the
                        // spawn that reads it. The same five positions, headings and weapons as in
                        // state 0 are used.
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3553.85f, 2581.42f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3547.6f, 2581.85f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3546.39f, 2586.95f, 9.300f), 78.35f, false, true, WeaponHash.Pistol, true);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3511.01f, 2562.19f, 9.300f), 174.33f, false, true, WeaponHash.CarbineRifle, true);
                        // tped is the guard just spawned; the two rifle guards wander within 20 m
                        // of their spawn points.
                        tped.Task.WanderAround(tped.Position, 20.00f);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3515.6f, 2572.59f, 9.300f), 273.00f, false, true, WeaponHash.CarbineRifle, true);
                        tped.Task.WanderAround(tped.Position, 20.00f);
                    }
                }
            }
            // Usual path: 0, 1, 2, 3, 31, 32, 4 (41 while grabbing), 5, and back to 1 with the
            // money paid. States 2, 3 and 31 go to 6 past 300 m.
            switch (mai)
            {
                // Runs on the first tick only. It ends by setting mai to 1, and the many spawn
                // helper calls inside it may Wait while models load.
                case 0:
                    // Guards join this group in spawnpedtolist; the group is set to hate the
                    // player's group so the guards attack on sight.
                    World.AddRelationshipGroup("m8tgardscum4");
                    World.SetRelationshipBetweenGroups(Relationship.Hate, Game.GenerateHash("m8tgardscum4"), Game.Player.Character.RelationshipGroup);
                    // int.Parse throws if the Blip Icon value is missing or not an integer, which
                    // stops this state before anything is spawned.
                    var blipicon = int.Parse(MyIni.Read("Blip Icon", "Settings"));
                    // The "Island Temple" name keeps this blip out of objblips, so the reset paths
                    // never remove it.
                    spawnblip(new Vector3(3551.0990f, 2587.1929f, 8.4367f), "Island Temple", blipicon, (BlipColor)57, true, false, false, objblips);
                    mai = 1;
                    // The first pillar is the root, and every offset in the block that follows is
                    // relative to it.
                    spawnproptolistrdr("ch_prop_ch_lobay_pillar", new Vector3(3554.0142f, 2589.6882f, 8.3403f), new Vector3(0.0000f, 0.0000f, 174.0790f), true, true, permlist);
                    rootprop = temproprdr;
                    // The door props are attached to take their place relative to the pillar, then
                    // detached and unfrozen so they become free objects that keep that placement.
                    spawnattatchedprop("ex_prop_door_lowbank_ent_r", new Vector3(-0.900f, 0.60f, 1.200f), new Vector3(0.0000f, 0.0000f, 90.0000f), rootprop);
                    temproprdr.Detach();
                    temproprdr.FreezePosition = false;
                    spawnattatchedprop("ex_prop_door_lowbank_ent_r", new Vector3(-0.900f, 3.17f, 1.200f), new Vector3(0.0000f, 0.0000f, -90.0000f), rootprop);
                    temproprdr.Detach();
                    temproprdr.FreezePosition = false;
                    spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-0.370f, 4.06f, 0.0000f), new Vector3(0.0000f, 0.0000f, -90.0000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(-0.070f, 5.46f, 0.0000f), new Vector3(0.0000f, 0.0000f, 180.0000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_secure_door_l", new Vector3(0.800f, -0.50f, 0.0000f), new Vector3(0.0000f, 0.0000f, 0.0000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_secure_door_l", new Vector3(4.900f, -0.50f, 0.0000f), new Vector3(0.0000f, 0.0000f, -83.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(5.800f, 0.0000f, 0.0000f), new Vector3(0.0000f, 0.0000f, 0.0000f), rootprop);
                    spawnattatchedprop("ex_prop_door_lowbank_ent_r", new Vector3(6.600f, 0.60f, 1.200f), new Vector3(0.0000f, 0.0000f, 90.0000f), rootprop);
                    temproprdr.Detach();
                    temproprdr.FreezePosition = false;
                    spawnattatchedprop("ex_prop_door_lowbank_ent_r", new Vector3(6.700f, 3.17f, 1.200f), new Vector3(0.0000f, 0.0000f, -90.0000f), rootprop);
                    temproprdr.Detach();
                    temproprdr.FreezePosition = false;
                    spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(6.130f, 4.06f, 0.0000f), new Vector3(0.0000f, 0.0000f, -90.0000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_lobay_pillar", new Vector3(5.830f, 5.46f, 0.0000f), new Vector3(0.0000f, 0.0000f, 180.0000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_secure_door_l", new Vector3(0.800f, 6.10f, 0.0000f), new Vector3(0.0000f, 0.0000f, 124.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_secure_door_l", new Vector3(4.900f, 6.000f, 0.0000f), new Vector3(0.0000f, 0.0000f, 91.000f), rootprop);
                    // Cabinet props placed around the same pillar with different rotations; each
                    // stays attached to it.
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-0.290f, 1.56f, 4.890f), new Vector3(0.0000f, -180.00f, 90.000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-0.290f, 3.55f, 4.890f), new Vector3(0.0000f, -180.00f, 90.000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(3.240f, 0.050f , 3.840f), new Vector3(0.0000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(5.670f, 0.0500f, 3.840f), new Vector3(0.0000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(2.940f, 5.4500f, 3.840f), new Vector3(0.0000f, 90.0000f, 0.0000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(0.440f, 5.4500f, 3.840f), new Vector3(0.0000f, 90.0000f, 0.0000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(6.110f, 3.55f, 4.890f), new Vector3(0.0000f, -180.00f, -90.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(6.110f, 1.55f, 4.89f), new Vector3(0.0000f, -180.00f, -90.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(2.870f, 0.5500f, -0.59f), new Vector3(90.0000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(5.370f, 0.5500f, -0.59f), new Vector3(90.0000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(5.370f, 5.0500f, -0.59f), new Vector3(90.0000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(2.870f, 5.0500f, -0.59f), new Vector3(90.0000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(0.0700f, 5.0500f, -0.59f), new Vector3(90.0000f, -180.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(0.0700f, 2.5500f, -0.59f), new Vector3(90.0000f, -180.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(5.6700f, 2.5500f, -0.59f), new Vector3(90.0000f, -180.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(5.6700f, 5.0500f, -0.59f), new Vector3(90.0000f, -180.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(5.370f, 5.05f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(2.870f, 5.05f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(1.370f, 5.05f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(1.370f, 3.05f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(1.370f, 1.05f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(1.370f, 0.25f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(3.870f, 0.25f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(6.370f, 0.25f, 5.360f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(4.470f, 0.25f, 5.3600f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(4.47f, 2.25f, 5.36f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(4.47f, 4.25f, 5.36f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(4.47f, 5.05f, 5.36f), new Vector3(-90.000f, 90.0000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(2.27f, 3.05f, 5.36f), new Vector3(-90.000f, 90.0000f, 0.000000000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-0.23f, 3.05f, 5.36f), new Vector3(-90.000f, 90.0000f, 0.00000000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-0.23f, 1.05f, 5.36f), new Vector3(-90.000f, 90.0000f, 0.00000000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(2.27f, 1.05f, 5.36f), new Vector3(-90.000f, 90.0000f, 0.00000000f), rootprop);
                    // A new root: three more poles are placed relative to this first pole.
                    spawnproptolistrdr("h4_prop_h4_cctv_pole_04", new Vector3(3549.1357f, 2586.5405f, 8.1183f), new Vector3(0.0000f, 0.0000f, -5.0831f), true, true, permlist);
                    rootprop = temproprdr;
                    spawnattatchedprop("h4_prop_h4_cctv_pole_04", new Vector3(0f, 1.7f, 0f), new Vector3(0.0000f, 0.0000f, 0f), rootprop);
                    spawnattatchedprop("h4_prop_h4_cctv_pole_04", new Vector3(3.32f, 1.7f, 0f), new Vector3(0.0000f, 0.0000f, -180.000f), rootprop);
                    spawnattatchedprop("h4_prop_h4_cctv_pole_04", new Vector3(3.28f, -0.01f, 0f), new Vector3(0.0000f, 0.0000f, -180.000f), rootprop);
                    // The vault root starts at Z 7.2367. State 32 raises it, and the vault-door
                    // and sofa props attached to it move with it.
                    spawnproptolistrdr("ch_prop_ch_vault_d_door_01a", new Vector3(3551.0990f, 2587.1929f, 7.2367f), new Vector3(-90.0000f, 0.0000f, -5.8126f), true, true, permlist);
                    rootprop = temproprdr;
                    vdoor = temproprdr;
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(-0.500f, 0.00f, 0.00f), new Vector3(0.00000f, -180.00f, 0.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(-1.07f, 0.43f, 0.00f), new Vector3(0.00000f, 180.000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(-0.500f, 1.20f, 0.00f), new Vector3(0.00000f, -180.00f, 0.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(-1.070f, 1.63f, 0.00f), new Vector3(0.00000f, 180.000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(0.00000f, 1.2f, 0.0f), new Vector3(0.00000f, 0.000f, 0.000f), rootprop);
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(-0.5f, 2.00f, 0.00f), new Vector3(0.00000f, -180.00f, 0.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(-1.07f, 2.43f, 0.00f), new Vector3(0.00000f, 180.000f, -180.00f), rootprop);
                    spawnattatchedprop("ch_prop_ch_vault_d_door_01a", new Vector3(0.00000f, 2.0f, 0.0f), new Vector3(0.00000f, 0.000f, 0.000f), rootprop);
                    spawnattatchedprop("apa_mp_h_stn_sofa2seat_02", new Vector3(-1.87f, 0.10f, 0.00f), new Vector3(0.00000f, -90.00f, 90.00f), rootprop);
                    spawnattatchedprop("apa_mp_h_stn_sofa2seat_02", new Vector3(1.43f, 0.10f, 0.00f), new Vector3(-180.00f, -90.00f, 90.00f), rootprop);
                    // Kept as lever so that state 3 can test the player's distance to it and state
                    // 31 can animate it.
                    spawnproptolistrdr("h4_prop_h4_lever_box_01a", new Vector3(3548.0522f, 2585.8086f, 9.7346f), new Vector3(0.00000f, 0.00000f, 83.7811f), true, true, permlist);
                    lever = temproprdr;
                    // The remaining props are standalone, frozen and kept in permlist; each uses
                    // world coordinates.
                    spawnproptolistrdr("apa_mp_h_lit_lightpendant_05b", new Vector3(3550.8416f, 2585.4663f, 12.3747f), new Vector3(0.00000f, 0.00000f, 4.9487f), true, true, permlist);
                    spawnproptolistrdr("apa_mp_h_lit_lightpendant_05b", new Vector3(3551.2410f, 2589.3700f, 12.3747f), new Vector3(0.00000f, 0.00000f, -74.0511f), true, true, permlist);
                    spawnproptolistrdr("xm_prop_x17_silo_door_l_01a", new Vector3(3551.3270f, 2599.2893f, 6.5211f), new Vector3(0.00000f, 0.00000f, -96.5407f), true, true, permlist);
                    spawnproptolistrdr("xm_prop_x17_silo_door_l_01a", new Vector3(3538.3270f, 2584.2893f, 6.5211f), new Vector3(0.00000f, 0.00000f, -7.5403f), true, true, permlist);
                    spawnproptolistrdr("xm_prop_x17_silo_door_l_01a", new Vector3(3562.3270f, 2581.4895f, 6.5211f), new Vector3(0.00000f, 0.00000f, 172.4606000f), true, true, permlist);
                    spawnproptolistrdr("xm_prop_x17_silo_door_l_01a", new Vector3(3562.3270f, 2581.4895f, 5.5211f), new Vector3(0.00000f, 0.00000f, 172.4606000f), true, true, permlist);
                    spawnproptolistrdr("xm_prop_x17_silo_door_l_01a", new Vector3(3549.5105f, 2576.3875f, 5.3211f), new Vector3(0.00000f, -180.0000f, -96.538500f), true, true, permlist);
                    spawnproptolistrdr("prop_air_stair_03", new Vector3(3549.3520f, 2575.6663f, 4.9196f), new Vector3(0.00000f, 0.00000f, -96.290000f), true, true, permlist);
                    spawnproptolistrdr("prop_air_stair_03", new Vector3(3537.8477f, 2579.8962f, 5.2470f), new Vector3(0.00000f, 0.00000f, -151.705600f), true, true, permlist);
                    spawnproptolistrdr("xm_prop_x17_silo_door_l_01a", new Vector3(3559.3270f, 2576.4895f, 2.6854997f), new Vector3(0.00000f, -180.0000f, 172.4605000f), true, true, permlist);
                    spawnproptolistrdr("xm_prop_x17_silo_door_l_01a", new Vector3(3555.3270f, 2576.4895f, 2.6854997f), new Vector3(0.00000f, -180.0000f, 82.460500f), true, true, permlist);
                    spawnproptolistrdr("m24_1_prop_m41_lounger_01a", new Vector3(3558.35080f, 2579.5718f, 8.4957f), new Vector3(0.00000f, 0.00000f, 81.4841f), true, true, permlist);
                    spawnproptolistrdr("m24_1_prop_m41_lounger_01a", new Vector3(3559.0342f, 2584.1414f, 8.49570f), new Vector3(0.00000f, 0.00000f, 81.4841f), true, true, permlist);
                    spawnproptolistrdr("m24_1_prop_m41_lounger_01a", new Vector3(3564.7253f, 2572.0360f, 5.74310f), new Vector3(0.00000f, 0.00000f, 93.1760f), true, true, permlist);
                    spawnproptolistrdr("m24_1_prop_m41_lounger_01a", new Vector3(3564.95360f, 2576.8680f, 5.74310f), new Vector3(0.00000f, 0.00000f, 87.4594f), true, true, permlist);
                    spawnproptolistrdr("h4_prop_tree_palm_fan_bea_03b", new Vector3(3560.4744f, 2593.1190f, 7.61110f), new Vector3(0.00000f, 0.00000f, 22.53520f), true, true, permlist);
                    spawnproptolistrdr("h4_prop_tree_palm_trvlr_03", new Vector3(3562.7773f, 2588.3096f, 6.87590f), new Vector3(0.00000f, 0.00000f, 72.5983f), true, true, permlist);
                    spawnproptolistrdr("prop_palm_fan_04_a", new Vector3(3563.8030f, 2589.71480f, 6.1737f), new Vector3(0.00000f, 0.00000f, 53.9754f), true, true, permlist);
                    // Five guards: three with pistols standing near the temple and two with
                    // carbine rifles wandering within 20 m.
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3553.85f, 2581.42f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3547.6f, 2581.85f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3546.39f, 2586.95f, 9.300f), 78.35f, false, true, WeaponHash.Pistol, true);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3511.01f, 2562.19f, 9.300f), 174.33f, false, true, WeaponHash.CarbineRifle, true);
                    tped.Task.WanderAround(tped.Position,20.00f);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3515.6f, 2572.59f, 9.300f), 273.00f, false, true, WeaponHash.CarbineRifle, true);
                    tped.Task.WanderAround(tped.Position, 20.00f);
                    // Combat attributes are set by number on each guard that exists.
                    foreach (var guard in pedlist)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, guard))
                        {
                            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, guard, 10, true);
                            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, guard, 58, true);
                            Function.Call(Hash.SET_PED_COMBAT_ATTRIBUTES, guard, 10, true);
                        }
                    }
                    break;
                case 1:
                    // The 100 m message shows once per approach: init stays false until the player
                    // is 100 m or more away again.
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.0990f, 2587.1929f, 8.4367f)) < 100.00f)
                    {
                        if (init)
                        {
                            init = false;
                            UI.ShowHelpMessage("You're approaching the island. The heist will start if you get closer.", 15000);
                        }
                    }
                    else
                    {
                        if (!init)
                        {
                            init = true;
                        }
                    }
                    // Within 50 m the heist starts; the grab and lever animation dictionaries are
                    // requested early so they have loaded by the time the scenes use them.
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.0990f, 2587.1929f, 8.4367f)) < 50.00f)
                    {
                        music("HEI4_FIN_START_STA");
                        Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@gold@male@");
                        Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@cash@male@");
                        music("HEI4_FIN_SAFE_ROOM");
                        Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig2_hand_lever@male@");
                        // The take counters are reset here, so a new run starts the on-screen take
                        // at $0, and the green flash machine (takeflashstate) starts again from
                        // that take.
                        take100int = 0;
                        takeint = 0;
                        millinttake = 0;
                        totaltake = 0;
                        takeflashstate = 0;
                        heistactive = true;
                        mai = 2;
                        takecounterstate = 0;
                        // A wanted level of 4 or 5 is kept; anything lower becomes 3.
                        if(Game.Player.WantedLevel < 4)
                        {
                            Game.Player.WantedLevel = 3;
                        }
                        foreach (var guard in pedlist)
                        {
                            if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, guard))
                            {
                                guard.Task.FightAgainst(Game.Player.Character);
                                guard.Task.ShootAt(Game.Player.Character);
                            }
                        }
                    }
                    break;
                case 2:
                    // More than 300 m away abandons the heist through state 6, with wnt set to -1
                    // so the wanted level is free again.
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.0990f, 2587.1929f, 8.4367f)) > 300.00f)
                    {
                        wnt = -1;
                        mai = 6;
                    }
                    // Locks the wanted level at 3, or at the current level if that is higher. A
                    // level of 0 is not locked, so the player can lose the cops here only by being
                    // at 0 already.
                    if(Game.Player.WantedLevel > 0)
                    {
                        if(Game.Player.WantedLevel > 3)
                        {
                            wnt = Game.Player.WantedLevel;
                        }
                        else
                        {
                            wnt = 3;
                        }
                        init = true;
                    }
                    UI.ShowSubtitle("Enter the ~y~island temple.");
                    // Within 10 m of the temple centre the lever objective begins.
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.0990f, 2587.1929f, 8.4367f)) < 10.00f)
                    {
                        mai = 3;
                    }
                    break;
                case 3:
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.0990f, 2587.1929f, 8.4367f)) > 300.00f)
                    {
                        wnt = -1;
                        mai = 6;
                    }
                    if (Game.Player.WantedLevel > 0)
                    {
                        if (Game.Player.WantedLevel > 3)
                        {
                            wnt = Game.Player.WantedLevel;
                        }
                        else
                        {
                            wnt = 3;
                        }
                    }
                    UI.ShowSubtitle("Find a way to reveal the ~y~hidden vault.");
                    // The prompt shows, and input counts, only within 1.6 m of the lever.
                    if (Game.Player.Character.Position.DistanceTo(lever.Position) < 1.6000f)
                    {
                        DisplayHelpText("Press ~INPUT_CONTEXT~ to use the lever.");
                        if (Game.IsControlJustPressed(2, GTA.Control.Context))
                        {
                            // The player is invincible for the length of the lever scene, and
                            // state 31 turns this off.
                            Game.Player.Character.IsInvincible = true;
                            lootcam = true;
                            soundPlayer = new SoundPlayer();
                            // The synchronized scene is anchored at the lever's position and
                            // rotation, so the player's and the lever's animations line up.
                            // leverscene is polled in case 31.
                            leverscene = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, lever.Position.X, lever.Position.Y, lever.Position.Z, lever.Rotation.X, lever.Rotation.Y, lever.Rotation.Z, 2);
                            Function.Call(Hash.TASK_SYNCHRONIZED_SCENE, Game.Player.Character, leverscene, "anim@scripted@heist@ig2_hand_lever@male@", "enter", 4.0f, -15.0f, 3341, 16, 1148846080, 0);
                            Function.Call((Hash)0x40FDEDB72F8293B2, Game.Player.Character);
                            Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, lever, leverscene, "enter_lever", "anim@scripted@heist@ig2_hand_lever@male@", 1.0f, -1.0f, 0, 1148846080);
                            // mai moves to 31 on the same tick, so the lever prompt cannot start
                            // the scene a second time.
                            mai = 31;
                        }
                    }
                    break;
                case 31:
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.0990f, 2587.1929f, 8.4367f)) > 300.00f)
                    {
                        wnt = -1;
                        mai = 6;
                    }
                    UI.ShowSubtitle("Find a way to reveal the ~y~hidden vault.");
                    // The scene counts as finished when its phase passes 0.99, which also means
                    // the player's task must be cleared here.
                    if (Function.Call<float>(Hash.GET_SYNCHRONIZED_SCENE_PHASE, leverscene) > 0.990f)
                    {
                        Game.Player.Character.Task.ClearAll();
                        Game.Player.Character.IsInvincible = false;
                        lootcam = false;
                        // After the scene the wanted level is locked at 3 unless it is already 4
                        // or 5.
                        if(Game.Player.WantedLevel < 4)
                        {
                            wnt = 3;
                        }
                        mai = 32;
                        // The path is relative to the game folder.
                        soundPlayer.SoundLocation = @"scripts/IslandTempleHeist/dooropen.wav";
                        soundPlayer.Play();
                        // The exact value "Random" draws a loot type; any other value is treated
                        // as a fixed type in the else branch.
                        if (MyIni.Read("Loot", "Settings") == "Random")
                        {
                            // Draws 0 to 18: 0 to 5 give cash (6 of 19), 6 to 9 weed (4), 10 to 14
                            // coke (5) and 15 to 18 gold (4).
                            int lootdraw = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 19);
                            if (lootdraw < 6)
                            {
                                // In this step mai briefly holds a number that spawnblip below
                                // uses as the blip sprite. mai is set back to 32 after the six
                                // stacks are made.
                                bmodel = "h4_prop_h4_cash_stack_01a";
                                vmodel = "Cash";
                                mai = 278;
                                bc = BlipColor.Green;
                            }
                            if (lootdraw > 5 && lootdraw < 10)
                            {
                                bmodel = "h4_prop_h4_weed_stack_01a";
                                vmodel = "Weed";
                                mai = 469;
                                bc = (BlipColor)52;
                            }
                            if (lootdraw > 9 && lootdraw < 15)
                            {
                                bmodel = "h4_prop_h4_coke_stack_01a";
                                vmodel = "Coke";
                                mai = 514;
                                bc = BlipColor.White;
                            }
                            if (lootdraw > 14)
                            {
                                bmodel = "h4_prop_h4_gold_stack_01a";
                                vmodel = "Gold";
                                mai = 618;
                                bc = BlipColor.Yellow;
                            }
                        }
                        else
                        {
                            // For a fixed setting, the model name is built from the value in lower
                            // case, so the value must match that part of the prop name, for
                            // example "cash" or "Cash".
                            bmodel = "h4_prop_h4_" + MyIni.Read("Loot", "Settings").ToLower() + "_stack_01a";
                        }
                        // These checks are lower-case, so a value such as "Cash" sets vmodel and
                        // the sprite too.
                        if (MyIni.Read("Loot", "Settings").ToLower() == "coke")
                        {
                            vmodel = "Coke";
                            mai = 514;
                        }
                        if (MyIni.Read("Loot", "Settings").ToLower() == "gold")
                        {
                            vmodel = "Gold";
                            mai = 618;
                        }
                        if (MyIni.Read("Loot", "Settings").ToLower() == "cash")
                        {
                            vmodel = "Cash";
                            mai = 278;
                        }
                        if (MyIni.Read("Loot", "Settings").ToLower() == "weed")
                        {
                            vmodel = "Weed";
                            mai = 469;
                        }
                        // The six stacks are attached to vdoor so they rise with the vault. Each
                        // blip is created at temproprdr.Position right after its stack exists,
                        // then copied into lNb.
                        spawnattatchedprop(bmodel, new Vector3(0.72f, 1.25f, -0.85f), new Vector3(90f, 0f, 0f), vdoor);
                        spawnblip(temproprdr.Position, vmodel, mai, bc, true, false, true, objblips);
                        l1 = temproprdr;
                        l1b = objblip;
                        spawnattatchedprop(bmodel, new Vector3(-1.19f, 1.25f, -0.85f), new Vector3(90f, 0f, 0f), vdoor);
                        spawnblip(temproprdr.Position, vmodel, mai, bc, true, false, true, objblips);
                        l2 = temproprdr;
                        l2b = objblip;
                        spawnattatchedprop(bmodel, new Vector3(-1.69f, 1.25f, 0.05f), new Vector3(0f, 90f, -90f), vdoor);
                        spawnblip(temproprdr.Position, vmodel, mai, bc, true, false, true, objblips);
                        l3 = temproprdr;
                        l3b = objblip;
                        spawnattatchedprop(bmodel, new Vector3(-1.26f, 1.28f, 0.85f), new Vector3(-90f, 90f, -90f), vdoor);
                        spawnblip(temproprdr.Position, vmodel, mai, bc, true, false, true, objblips);
                        l4 = temproprdr;
                        l4b = objblip;
                        spawnattatchedprop(bmodel, new Vector3(0.7f, 1.28f, 0.85f), new Vector3(-90f, 90f, -90f), vdoor);
                        spawnblip(temproprdr.Position, vmodel, mai, bc, true, false, true, objblips);
                        l5 = temproprdr;
                        l5b = objblip;
                        spawnattatchedprop(bmodel, new Vector3(1.3f, 1.28f, -0.05f), new Vector3(-180f, 90f, -90f), vdoor);
                        spawnblip(temproprdr.Position, vmodel, mai, bc, true, false, true, objblips);
                        l6 = temproprdr;
                        l6b = objblip;
                        // Puts mai back from the sprite number to the vault-rising state.
                        mai = 32;
                        mai2 = -1;
                    }
                    break;
                case 32:
                    UI.ShowSubtitle("Loot the ~g~valuables~w~ or escape the island.");
                    // Raises the vault 0.03 per tick. From 7.2367 to 10.5467 is 3.31, so the rise
                    // takes about 111 ticks.
                    vdoor.Position = new Vector3(vdoor.Position.X, vdoor.Position.Y, vdoor.Position.Z + 0.03f);
                    if (vdoor.Position.Z >= 10.54670f)
                    {
                        // At the top the stacks are detached from the vault, so each can be
                        // deleted on its own when looted.
                        foreach(var attached in attatchlist)
                        {
                            if(Function.Call<bool>(Hash.DOES_ENTITY_EXIST, attached))
                            {
                                if(attached.Model == bmodel)
                                {
                                    attached.Detach();
                                }
                            }
                        }
                        mai = 4;
                    }
                    break;
                case 4:
                    // Keeps the wanted lock during looting, as in states 2 and 3.
                    if(Game.Player.WantedLevel > 0)
                    {
                        if (Game.Player.WantedLevel > 3)
                        {
                            wnt = Game.Player.WantedLevel;
                        }
                        else
                        {
                            wnt = 3;
                        }
                    }
                    // "Escape the island." shows only when none of the six stacks exists; any
                    // remaining stack keeps the loot objective.
                    if (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l1) && !Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l2))
                    {
                        if (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l3) && !Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l4))
                        {
                            if(!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l5) && !Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l6))
                            {
                                UI.ShowSubtitle("Escape the island.");
                            }
                            else
                            {
                                UI.ShowSubtitle("Loot the ~g~valuables~w~ or escape the island.");
                            }
                        }
                        else
                        {
                            UI.ShowSubtitle("Loot the ~g~valuables~w~ or escape the island.");
                        }
                    }
                    else
                    {
                        UI.ShowSubtitle("Loot the ~g~valuables~w~ or escape the island.");
                    }
                    // Past 100 m the wanted lock is released and state 5 waits for the cops to be
                    // lost.
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.0990f, 2587.1929f, 8.4367f)) > 100.00f)
                    {
                        wnt = -1;
                        mai = 5;
                    }
                    // Each stack has a fixed standing spot, and the prompt appears within 1.5 m of
                    // it. The stack's model picks the prompt and the loot name passed on, and the
                    // other five stacks follow the same pattern.
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l1))
                    {
                        if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.4800f, 2585.2700f, 9.390f)) < 1.5f)
                        {
                            if (l1.Model == "h4_prop_h4_cash_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    // createtablelootingscene overwrites this at once with 30,
                                    // which starts the grab machine on the next switch.
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l1, l1b, "Cash");
                                    // Invincibility lasts until looting step 100 turns it off.
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l1.Model == "h4_prop_h4_weed_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~weed.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l1, l1b, "Weed");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l1.Model == "h4_prop_h4_coke_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~m~coke.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l1, l1b, "Coke");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l1.Model == "h4_prop_h4_gold_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~y~gold.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l1, l1b, "Gold");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                        }
                    }
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l2))
                    {
                        if (Game.Player.Character.Position.DistanceTo(new Vector3(3549.6100f, 2585.3500f, 9.390f)) < 1.5f)
                        {
                            if (l2.Model == "h4_prop_h4_cash_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l2, l2b, "Cash");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l2.Model == "h4_prop_h4_weed_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~weed.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l2, l2b, "Weed");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l2.Model == "h4_prop_h4_coke_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~m~coke.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l2, l2b, "Coke");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l2.Model == "h4_prop_h4_gold_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~y~gold.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l2, l2b, "Gold");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                        }
                    }
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l3))
                    {
                        if (Game.Player.Character.Position.DistanceTo(new Vector3(3548.3100f, 2587.440f, 9.390f)) < 1.5f)
                        {
                            if (l3.Model == "h4_prop_h4_cash_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l3, l3b, "Cash");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l3.Model == "h4_prop_h4_weed_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~weed.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l3, l3b, "Weed");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l3.Model == "h4_prop_h4_coke_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~m~coke.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l3, l3b, "Coke");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l3.Model == "h4_prop_h4_gold_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~y~gold.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l3, l3b, "Gold");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                        }
                    }
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l4))
                    {
                        if (Game.Player.Character.Position.DistanceTo(new Vector3(3550.1900f, 2588.9800f, 9.390f)) < 1.5f)
                        {
                            if (l4.Model == "h4_prop_h4_cash_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l4, l4b, "Cash");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l4.Model == "h4_prop_h4_weed_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~weed.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l4, l4b, "Weed");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l4.Model == "h4_prop_h4_coke_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~m~coke.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l4, l4b, "Coke");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l4.Model == "h4_prop_h4_gold_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~y~gold.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l4, l4b, "Gold");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                        }
                    }
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l5))
                    {
                        if (Game.Player.Character.Position.DistanceTo(new Vector3(3552.1000f, 2589.0700f, 9.390f)) < 1.5f)
                        {
                            if (l5.Model == "h4_prop_h4_cash_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l5, l5b, "Cash");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l5.Model == "h4_prop_h4_weed_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~weed.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l5, l5b, "Weed");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l5.Model == "h4_prop_h4_coke_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~m~coke.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l5, l5b, "Coke");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l5.Model == "h4_prop_h4_gold_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~y~gold.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l5, l5b, "Gold");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                        }
                    }
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, l6))
                    {
                        if (Game.Player.Character.Position.DistanceTo(new Vector3(3553.1000f, 2586.6200f, 9.390f)) < 1.5f)
                        {
                            if (l6.Model == "h4_prop_h4_cash_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~cash.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l6, l6b, "Cash");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l6.Model == "h4_prop_h4_weed_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~g~weed.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l6, l6b, "Weed");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l6.Model == "h4_prop_h4_coke_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~m~coke.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l6, l6b, "Coke");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                            if (l6.Model == "h4_prop_h4_gold_stack_01a")
                            {
                                DisplayHelpText("Press ~INPUT_CONTEXT~ to start grabbing the ~y~gold.");
                                if (Game.IsControlJustPressed(2, GTA.Control.Context))
                                {
                                    cashtablelooting1index2 = -2;
                                    createtablelootingscene(l6, l6b, "Gold");
                                    Game.Player.Character.IsInvincible = true;
                                }
                            }
                        }
                    }
                    break;
                // Held while a grab is running so state 4's prompts do not show; looting step 100
                // returns mai to 4.
                case 41:
                    UI.ShowSubtitle("Loot the ~g~valuables~w~ or escape the island.");
                    break;
                case 5:
                    // Coming back within 99 m puts the heist back in state 4; the bounds of 99 and
                    // 100 m keep states 4 and 5 from alternating each tick.
                    if (Game.Player.Character.Position.DistanceTo(new Vector3(3551.099f, 2587.1929f, 8.4367f)) < 99)
                    {
                        mai = 4;
                    }
                    UI.ShowSubtitle("Lose the cops.");
                    // A wanted level of 0 passes the heist: the take is paid, the guards are
                    // replaced and any stacks left are removed.
                    if (Game.Player.WantedLevel == 0)
                    {
                        mai = 1;
                        takecounterstate = -1;
                        // totaltake is added in full; the on-screen digits are not used for the
                        // payout.
                        Game.Player.Money = Game.Player.Money + totaltake;
                        UI.ShowSubtitle("~g~Heist passed.", 9000);
                        music("HEI4_FIN_STOP_MUSIC");
                        wnt = -1;
                        Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", false);
                        heistactive = false;
                        foreach (var nnn in pedlist)
                        {
                            if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnn))
                            {
                                nnn.Delete();
                            }
                        }
                        pedlist.Clear();
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3553.85f, 2581.42f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3547.6f, 2581.85f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3546.39f, 2586.95f, 9.300f), 78.35f, false, true, WeaponHash.Pistol, true);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3511.01f, 2562.19f, 9.300f), 174.33f, false, true, WeaponHash.CarbineRifle, true);
                        tped.Task.WanderAround(tped.Position, 20.00f);
                        rnd();
                        spawnpedtolist(vmodel, new Vector3(3515.6f, 2572.59f, 9.300f), 273.00f, false, true, WeaponHash.CarbineRifle, true);
                        tped.Task.WanderAround(tped.Position, 20.00f);
                        foreach(var nnnn in attatchlist)
                        {
                            if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnnn))
                            {
                                if (nnnn.Model == bmodel)
                                {
                                    nnnn.Delete();
                                }
                            }
                        }
                        foreach (var q in objblips)
                        {
                            if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, q))
                            {
                                q.Remove();
                            }
                        }
                        objblips.Clear();
                        // mai is already 1 from the start of this block; the heist can start again
                        // on a later approach.
                        mai = 1;
                    }
                    break;
                // Abandon path. It stops the heist music and the take counter, replaces the guards
                // and removes loot stacks and blips without paying out.
                case 6:
                    UI.ShowSubtitle("~r~You got too far away.", 9000);
                    takecounterstate = -1;
                    music("HEI4_FIN_STOP_MUSIC");
                    Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", false);
                    heistactive = false;
                    foreach (var nnn in pedlist)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnn))
                        {
                            nnn.Delete();
                        }
                    }
                    pedlist.Clear();
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3553.85f, 2581.42f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3547.6f, 2581.85f, 9.300f), 174.33f, false, true, WeaponHash.Pistol, true);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3546.39f, 2586.95f, 9.300f), 78.35f, false, true, WeaponHash.Pistol, true);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3511.01f, 2562.19f, 9.300f), 174.33f, false, true, WeaponHash.CarbineRifle, true);
                    tped.Task.WanderAround(tped.Position, 20.00f);
                    rnd();
                    spawnpedtolist(vmodel, new Vector3(3515.6f, 2572.59f, 9.300f), 273.00f, false, true, WeaponHash.CarbineRifle, true);
                    tped.Task.WanderAround(tped.Position, 20.00f);
                    foreach (var nnnn in attatchlist)
                    {
                        if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnnn))
                        {
                            if (nnnn.Model == bmodel)
                            {
                                nnnn.Delete();
                            }
                        }
                    }
                    foreach (var q in objblips)
                    {
                        if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, q))
                        {
                            q.Remove();
                        }
                    }
                    objblips.Clear();
                    // Unlike state 5, no money is added; totaltake is zeroed on the next start in
                    // state 1.
                    mai = 1;
                    wnt = -1;
                    break;
            }
            // The flash machine appears twice in each tick, before and after the take is drawn,
            // and both copies advance the same takeflashstate.
            switch (takeflashstate)
            {
                case 0:
                    colorcash = "~w~";
                    lastseentake = totaltake;
                    takeflashstate = 10;
                    break;
                case 10:
                    if (lastseentake < totaltake)
                    {
                        colorcash = "~g~";
                        flashstarttime = Game.GameTime;
                        takeflashstate = 20;
                    }
                    break;
                case 20:
                    // 500 ms after the take grew, the colour returns to white when state 0 runs.
                    if (Game.GameTime > flashstarttime + 500)
                    {
                        takeflashstate = 0;
                    }
                    break;
            }
            // Shown on each tick from looting step 40 until step 90; "Coke" loot reaches this
            // point as "Cocaine".
            if (showtapprompt)
            {
                if (textlooting == "Cash")
                {
                    DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~g~cash.");
                }
                if (textlooting == "Cocaine")
                {
                    DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~m~coke.");
                }
                if (textlooting == "Weed")
                {
                    DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~g~weed.");
                }
                if (textlooting == "Gold")
                {
                    DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~y~gold.");
                }
            }
            // One grab session moves through the cases in order. Each case advances only when its
            // scene phase or distance test is met, so a session spans many ticks.
            switch (cashtablelooting1index2)
            {
                // The worn bag comes off first, since the grab scenes use their own bag prop.
                case 30:
                    handatstack = false;
                    eqbag(false);
                    Model bagmodel = new Model("h4_p_h4_m_bag_var22_arm_s");
                    // If the model is not valid or not in the game's files, the state stays 30 and
                    // the setup is tried again on each tick.
                    bagmodel.Request(10000);
                    if (bagmodel.IsValid && bagmodel.IsInCdImage)
                    {
                        while (!bagmodel.IsLoaded) Wait(50);
                        bagprop = World.CreateProp(bagmodel, Game.Player.Character.Position, false, false);
                        bagprop.HasCollision = false;
                        // The scene is anchored at the stack's position and takes only its
                        // heading, with pitch and roll at zero; the enter, grab and exit scenes
                        // all share this anchor.
                        playerentercasht1 = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, grabstack.Position.X, grabstack.Position.Y, grabstack.Position.Z, 0f, 0f, grabstack.Rotation.Z, 2);
                        Function.Call(Hash.TASK_SYNCHRONIZED_SCENE, Game.Player.Character, playerentercasht1, grabanimdict, "enter", 1.0f, -1.0f, 3341, 16, 1148846080, 0);
                        Function.Call((Hash)0x40FDEDB72F8293B2, Game.Player.Character);
                        Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, bagprop, playerentercasht1, "enter_bag", grabanimdict, 1.0f, -1.0f, 0, 1148846080);
                        Game.Player.CanControlCharacter = true;
                        Wait(10);
                        // Enter plays until step 40 sees its phase pass 0.99.
                        cashtablelooting1index2 = 40;
                    }
                    break;
                case 40:
                    if (Function.Call<float>(Hash.GET_SYNCHRONIZED_SCENE_PHASE, playerentercasht1) > 0.99f)
                    {
                        showtapprompt = true;
                        Game.Player.Character.Task.ClearAll();
                        cashtablelooting1index2 = 50;
                        // Starts the hand-prop machine below on this same tick, so the hand prop
                        // exists before step 60 measures its distances.
                        cashanimt1index2 = 0;
                    }
                    break;
                case 50:
                    // The looping grab scene. Steps 60 to 80 change its rate together with the
                    // stack scene cashanimt1int, so the two stay in step.
                    playergrabcasht1 = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, grabstack.Position.X, grabstack.Position.Y, grabstack.Position.Z, 0f, 0f, grabstack.Rotation.Z, 2);
                    Function.Call(Hash.TASK_SYNCHRONIZED_SCENE, Game.Player.Character, playergrabcasht1, grabanimdict, "grab", 1.0f, -1.0f, 3341, 16, 1148846080, 0);
                    Function.Call((Hash)0x40FDEDB72F8293B2, Game.Player.Character);
                    Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, bagprop, playergrabcasht1, "grab_bag", grabanimdict, 1.0f, -1.0f, 0, 1148846080);
                    Game.Player.CanControlCharacter = true;
                    Wait(10);
                    displaytextcashindex = 0;
                    cashtablelooting1index2 = 60;
                    break;
                // The slowest speed tier, at rate 0.5. A tap of the ScriptRDown control or holding
                // Space moves to 70 at rate 0.7.
                case 60:
                    Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 0.50f);
                    Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 0.50f);
                    if (Game.IsControlJustPressed(2, GTA.Control.ScriptRDown))
                    {
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 0.70f);
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 0.70f);
                        cashtablelooting1index2 = 70;
                    }
                    if (Game.IsKeyPressed(Keys.Space))
                    {
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 0.70f);
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 0.70f);
                        cashtablelooting1index2 = 70;
                    }
                    // When the grab scene ends with the hand at the bag, this is the last handful.
                    // It is credited and the exit begins.
                    if (Function.Call<float>(Hash.GET_SYNCHRONIZED_SCENE_PHASE, playergrabcasht1) > 0.99f)
                    {
                        if (handcashprop.Position.DistanceTo(bagprop.Position) < bagrangefloat2)
                        {
                            // Each handful adds the same amount to totaltake and to the displayed
                            // digits: cash 5,257, weed 7,557, cocaine 9,557 and gold 14,257. For
                            // example, two cash handfuls give takeint 10 and take100int 514, shown
                            // as $10,514, with totaltake at 10514.
                            if (textlooting == "Cocaine")
                            {
                                takeint = takeint + 9;
                                take100int = take100int + 557;
                            }
                            if (textlooting == "Weed")
                            {
                                takeint = takeint + 7;
                                take100int = take100int + 557;
                                totaltake = totaltake + 7557;
                            }
                            if (textlooting == "Cocaine")
                            {
                                totaltake = totaltake + 9557;
                            }
                            if (case20ofdisplay)
                            {
                                case20ofdisplay = false;
                            }
                            if (textlooting == "Gold")
                            {
                                totaltake = totaltake + 14257;
                            }
                            if (textlooting == "Cash")
                            {
                                totaltake = totaltake + 5257;
                            }
                            if (textlooting == "Cash")
                            {
                                takeint = takeint + 5;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Gold")
                            {
                                takeint = takeint + 14;
                                take100int = take100int + 257;
                            }
                            // Plays the money sound for each credited handful.
                            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "ROBBERY_MONEY_TOTAL", "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            handatstack = false;
                            lasthandful = true;
                            key1agg = true;
                            grabstackblip.Remove();
                            Game.Player.CanControlCharacter = false;
                            // The exit starts on the next tick at step 90, and player control
                            // comes back there.
                            cashtablelooting1index2 = 90;
                            handatstack = false;
                        }
                    }
                    // lasthandful is set by a finishing grab above, so the exit starts on this
                    // same tick.
                    if (lasthandful)
                    {
                        key1agg = true;
                        grabstackblip.Remove();
                        Game.Player.CanControlCharacter = false;
                        cashtablelooting1index2 = 90;
                    }
                    // A handful counts only after the hand has come within range of the stack
                    // (handatstack) and then within range of the bag. This stops one reach from
                    // being counted on several ticks.
                    if (handcashprop.Position.DistanceTo(grabstack.Position) < tablerangefloat2)
                    {
                        handatstack = true;
                    }
                    // A credited mid-scene handful clears handatstack, so the hand must reach the
                    // stack again before the next one counts.
                    if (handatstack)
                    {
                        if (handcashprop.Position.DistanceTo(bagprop.Position) < bagrangefloat2)
                        {
                            if (textlooting == "Weed")
                            {
                                takeint = takeint + 7;
                                take100int = take100int + 557;
                                totaltake = totaltake + 7557;
                            }
                            if (textlooting == "Cocaine")
                            {
                                takeint = takeint + 9;
                                take100int = take100int + 557;
                            }
                            if (textlooting == "Cocaine")
                            {
                                totaltake = totaltake + 9557;
                            }
                            if (case20ofdisplay)
                            {
                                case20ofdisplay = false;
                            }
                            if (textlooting == "Gold")
                            {
                                totaltake = totaltake + 14257;
                            }
                            if (textlooting == "Cash")
                            {
                                totaltake = totaltake + 5257;
                            }
                            if (textlooting == "Cash")
                            {
                                takeint = takeint + 5;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Gold")
                            {
                                takeint = takeint + 14;
                                take100int = take100int + 257;
                            }
                            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "ROBBERY_MONEY_TOTAL", "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            handatstack = false;
                            // In the slowest tier, a handful leaves the speed unchanged.
                            cashtablelooting1index2 = 60;
                            handatstack = false;
                        }
                    }
                    break;
                // Middle tier at rate 0.7; another tap or Space moves to 80 at rate 1.0.
                case 70:
                    Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 0.70f);
                    Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 0.70f);
                    if (Game.IsKeyPressed(Keys.Space))
                    {
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 1.00f);
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 1.00f);
                        cashtablelooting1index2 = 80;
                    }
                    if (Game.IsControlJustPressed(2, GTA.Control.ScriptRDown))
                    {
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 1.00f);
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 1.00f);
                        cashtablelooting1index2 = 80;
                    }
                    if (Function.Call<float>(Hash.GET_SYNCHRONIZED_SCENE_PHASE, playergrabcasht1) > 0.99f)
                    {
                        if (handcashprop.Position.DistanceTo(bagprop.Position) < bagrangefloat2)
                        {
                            if (textlooting == "Cocaine")
                            {
                                takeint = takeint + 9;
                                take100int = take100int + 557;
                            }
                            if (textlooting == "Cocaine")
                            {
                                totaltake = totaltake + 9557;
                            }
                            if (case20ofdisplay)
                            {
                                case20ofdisplay = false;
                            }
                            if (textlooting == "Gold")
                            {
                                totaltake = totaltake + 14257;
                            }
                            if (textlooting == "Cash")
                            {
                                totaltake = totaltake + 5257;
                            }
                            if (textlooting == "Cash")
                            {
                                takeint = takeint + 5;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Gold")
                            {
                                takeint = takeint + 14;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Weed")
                            {
                                takeint = takeint + 7;
                                take100int = take100int + 557;
                                totaltake = totaltake + 7557;
                            }
                            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "ROBBERY_MONEY_TOTAL", "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            lasthandful = true;
                            key1agg = true;
                            grabstackblip.Remove();
                            Game.Player.CanControlCharacter = false;
                            cashtablelooting1index2 = 90;
                            handatstack = false;
                        }
                    }
                    if (handcashprop.Position.DistanceTo(grabstack.Position) < tablerangefloat2)
                    {
                        handatstack = true;
                    }
                    if (handatstack)
                    {
                        if (handcashprop.Position.DistanceTo(bagprop.Position) < bagrangefloat2)
                        {
                            if (textlooting == "Cocaine")
                            {
                                takeint = takeint + 9;
                                take100int = take100int + 557;
                            }
                            if (textlooting == "Cocaine")
                            {
                                totaltake = totaltake + 9557;
                            }
                            if (case20ofdisplay)
                            {
                                case20ofdisplay = false;
                            }
                            if (textlooting == "Gold")
                            {
                                totaltake = totaltake + 14257;
                            }
                            if (textlooting == "Cash")
                            {
                                totaltake = totaltake + 5257;
                            }
                            if (textlooting == "Cash")
                            {
                                takeint = takeint + 5;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Gold")
                            {
                                takeint = takeint + 14;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Weed")
                            {
                                takeint = takeint + 7;
                                take100int = take100int + 557;
                                totaltake = totaltake + 7557;
                            }
                            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "ROBBERY_MONEY_TOTAL", "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            handatstack = false;
                            // A credited handful drops the speed back one tier, from 70 to 60, so
                            // the player has to keep tapping to stay fast.
                            cashtablelooting1index2 = 60;
                            handatstack = false;
                        }
                    }
                    if (lasthandful)
                    {
                        key1agg = true;
                        grabstackblip.Remove();
                        Game.Player.CanControlCharacter = false;
                        cashtablelooting1index2 = 90;
                    }
                    break;
                // Fastest tier: rate 1.1, rising to 1.3 on the tick a tap or Space is seen.
                case 80:
                    Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 1.10f);
                    Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 1.10f);
                    if (Game.IsKeyPressed(Keys.Space))
                    {
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 1.30f);
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 1.30f);
                        // Already the top tier, so the state stays 80.
                        cashtablelooting1index2 = 80;
                    }
                    if (Game.IsControlJustPressed(2, GTA.Control.ScriptRDown))
                    {
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, playergrabcasht1, 1.30f);
                        Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, cashanimt1int, 1.30f);
                        cashtablelooting1index2 = 80;
                    }
                    if (Function.Call<float>(Hash.GET_SYNCHRONIZED_SCENE_PHASE, playergrabcasht1) > 0.99f)
                    {
                        if (handcashprop.Position.DistanceTo(bagprop.Position) < bagrangefloat2)
                        {
                            if (textlooting == "Cocaine")
                            {
                                takeint = takeint + 9;
                                take100int = take100int + 557;
                            }
                            if (textlooting == "Cocaine")
                            {
                                totaltake = totaltake + 9557;
                            }
                            if (case20ofdisplay)
                            {
                                case20ofdisplay = false;
                            }
                            if (textlooting == "Gold")
                            {
                                totaltake = totaltake + 14257;
                            }
                            if (textlooting == "Cash")
                            {
                                totaltake = totaltake + 5257;
                            }
                            if (textlooting == "Cash")
                            {
                                takeint = takeint + 5;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Gold")
                            {
                                takeint = takeint + 14;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Weed")
                            {
                                takeint = takeint + 7;
                                take100int = take100int + 557;
                                totaltake = totaltake + 7557;
                            }
                            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "ROBBERY_MONEY_TOTAL", "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            handatstack = false;
                            lasthandful = true;
                            key1agg = true;
                            grabstackblip.Remove();
                            Game.Player.CanControlCharacter = false;
                            cashtablelooting1index2 = 90;
                            handatstack = false;
                        }
                    }
                    if (handcashprop.Position.DistanceTo(grabstack.Position) < tablerangefloat2)
                    {
                        handatstack = true;
                    }
                    if (handatstack)
                    {
                        if (handcashprop.Position.DistanceTo(bagprop.Position) < bagrangefloat2)
                        {
                            if (textlooting == "Cocaine")
                            {
                                takeint = takeint + 9;
                                take100int = take100int + 557;
                            }
                            if (textlooting == "Cocaine")
                            {
                                totaltake = totaltake + 9557;
                            }
                            if (case20ofdisplay)
                            {
                                case20ofdisplay = false;
                            }
                            if (textlooting == "Gold")
                            {
                                totaltake = totaltake + 14257;
                            }
                            if (textlooting == "Cash")
                            {
                                totaltake = totaltake + 5257;
                            }
                            if (textlooting == "Cash")
                            {
                                takeint = takeint + 5;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Gold")
                            {
                                takeint = takeint + 14;
                                take100int = take100int + 257;
                            }
                            if (textlooting == "Weed")
                            {
                                takeint = takeint + 7;
                                take100int = take100int + 557;
                                totaltake = totaltake + 7557;
                            }
                            Function.Call(Hash.REQUEST_SCRIPT_AUDIO_BANK, "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            Function.Call(Hash.PLAY_SOUND_FRONTEND, -1, "ROBBERY_MONEY_TOTAL", "HUD_FRONTEND_CUSTOM_SOUNDSET", 1);
                            handatstack = false;
                            // A handful drops the speed from 80 to 70.
                            cashtablelooting1index2 = 70;
                            handatstack = false;
                        }
                    }
                    if (lasthandful)
                    {
                        key1agg = true;
                        grabstackblip.Remove();
                        Game.Player.CanControlCharacter = false;
                        cashtablelooting1index2 = 90;
                    }
                    break;
                // Runs once per finished stack: it counts the stack, removes the prompt, and
                // starts the exit scene at the same anchor as the grab.
                case 90:
                    lootcollected++;
                    sidelooted = true;
                    showtapprompt = false;
                    Game.Player.CanControlCharacter = true;
                    b1l = true;
                    lootcam = false;
                    playerexitcasht1 = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, grabstack.Position.X, grabstack.Position.Y, grabstack.Position.Z, 0f, 0f, grabstack.Rotation.Z, 2);
                    Function.Call(Hash.TASK_SYNCHRONIZED_SCENE, Game.Player.Character, playerexitcasht1, grabanimdict, "exit", 1.0f, -1.0f, 3341, 16, 1148846080, 0);
                    Function.Call((Hash)0x40FDEDB72F8293B2, Game.Player.Character);
                    Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, bagprop, playerexitcasht1, "exit_bag", grabanimdict, 1.0f, -1.0f, 0, 1148846080);
                    if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, grabstackblip))
                    {
                        grabstackblip.Remove();
                    }
                    Game.Player.CanControlCharacter = true;
                    Wait(10);
                    cashtablelooting1index2 = 100;
                    break;
                case 100:
                    // Cleanup waits for the exit scene to finish, then deletes the session props.
                    if (Function.Call<float>(Hash.GET_SYNCHRONIZED_SCENE_PHASE, playerexitcasht1) > 0.99f)
                    {
                        Game.Player.Character.IsInvincible = false;
                        scrmtimer = Game.GameTime;
                        lasthandful = false;
                        // Deleting the stack makes its lN entry no longer exist, so state 4 drops
                        // its prompt and counts it as looted.
                        grabstack.Delete();
                        Game.Player.Character.Task.ClearAll();
                        cashtablelooting1index2 = -1;
                        bagprop.Delete();
                        handcashprop.Delete();
                        if (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, cashprop1))
                        {
                            upstolen = true;
                        }
                        // The bag goes back on the player as a worn component after the scene bag
                        // is deleted.
                        eqbag(true);
                        // Returns from 41 to the loot-or-escape state.
                        mai = 4;
                    }
                    break;
                case 110:
                    break;
            }
            // Sets up the hand prop and stack animation for one grab; step 0 runs once and step 10
            // then holds.
            switch (cashanimt1index2)
            {
                case 0:
                    Function.Call(Hash.REQUEST_ANIM_DICT, "anim@heists@ornate_bank@cash_trolley");
                    Model handmodel = new Model("hei_prop_heist_cash_pile");
                    handmodel.Request(10000);
                    if (handmodel.IsValid && handmodel.IsInCdImage)
                    {
                        while (!handmodel.IsLoaded) Wait(50);
                        // Created invisible because it serves only as a point that follows the
                        // hand.
                        handcashprop = World.CreateProp(handmodel, Game.Player.Character.Position, Game.Player.Character.Rotation, false, false);
                        handcashprop.IsVisible = false;
                    }
                    // A second scene at the same anchor plays the stack's own clip; its handle
                    // cashanimt1int is what looting steps 60 to 80 rescale.
                    cashanimt1int = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, grabstack.Position.X, grabstack.Position.Y, grabstack.Position.Z, 0f, 0f, grabstack.Rotation.Z, 2);
                    Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, grabstack, cashanimt1int, stackclip, grabanimdict, 1.0f, -1.0f, 0, 1148846080);
                    // Attached to the left-hand bone, so its position follows the grab animation
                    // and drives the stack and bag distance tests.
                    Function.Call(Hash.ATTACH_ENTITY_TO_ENTITY, handcashprop, Game.Player.Character, Game.Player.Character.GetBoneIndex(Bone.PH_L_Hand), 0.000f, 0f, 0f, 0f, 6.00f, 0f, 0, 0, 0);
                    Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, handcashprop, cashanimt1int, "cash_grab_trolley", "anim@heists@ornate_bank@cash_trolley", 1.0f, -1.0f, 0, 1148846080);
                    Game.Player.CanControlCharacter = true;
                    Wait(10);
                    cashanimt1index2 = 10;
                    break;
                case 10:
                    break;
            }
            // With helpttext at 0, the tap prompt is chosen by vaultcontstring; at -1 nothing is
            // shown.
            switch (helpttext)
            {
                case 0:
                    if (vaultcontstring == "Coke")
                    {
                        DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~m~Coke.");
                    }
                    if (vaultcontstring == "Cash")
                    {
                        DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~g~Cash.");
                    }
                    if (vaultcontstring == "Gold")
                    {
                        DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~y~Gold.");
                    }
                    if (vaultcontstring == "Diamonds")
                    {
                        DisplayHelpText("Repeatedly tap ~INPUT_SCRIPT_RDOWN~ to quickly grab the ~p~Diamonds.");
                    }
                    break;
                case -1:
                    break;
            }
            switch (takecounterstate)
            {
                // Runs once per start: it creates the "TAKE" label and moves to 10.
                case 0:
                    TakeDrawSprite();
                    Point takeuibase = new Point(1100, 689);
                    takelabel = new UIText("TAKE", takeuibase, 0.40f, System.Drawing.Color.White, Font.ChaletLondon, true, true, true);
                    takelabel.Enabled = true;
                    takecounterstate = 10;
                    break;
                // Shows "$" and takeint until there is a take; a new UIText is built and drawn on
                // each tick.
                case 10:
                    takelabel.Draw();
                    TakeDrawSprite();
                    Point cashmenubase = new Point(1167, 687);
                    cashmenu = new UIText("" + colorcash + "$" + takeint.ToString() + "", cashmenubase, 0.50f, System.Drawing.Color.White, Font.ChaletLondon, true, true, true);
                    cashmenu.Enabled = true;
                    cashmenu.Draw();
                    if (takeint > 0)
                    {
                        takecounterstate = 20;
                    }
                    break;
                // Thousands and a three-digit part. ToString("000") pads 28 to "028", so a take of
                // 21028 shows as $21,028.
                case 20:
                    takelabel.Draw();
                    TakeDrawSprite();
                    Point cashmenu2base = new Point(1167, 687);
                    cashmenu = new UIText("" + colorcash + "$" + takeint.ToString() + "" + colorcash + "," + take100int.ToString("000") + "", cashmenu2base, 0.50f, System.Drawing.Color.White, Font.ChaletLondon, true, true, true);
                    cashmenu.Enabled = true;
                    cashmenu.Draw();
                    // Moves to the millions layout once millinttake reaches 1.
                    if (millinttake == 1)
                    {
                        takecounterstate = 30;
                    }
                    if (takeint > 999)
                    {
                        millinttake = millinttake + 1;
                        takeint = 13;
                    }
                    // Carries into thousands. The units keep what is past 1000, so the take shown
                    // is the take paid. The later states restart them at a fixed 100.
                    if (take100int > 999)
                    {
                        take100int = take100int - 1000;
                        takeint = takeint + 1;
                    }
                    break;
                // Millions layout with takeint padded by "00" while it has one digit; past 9 it
                // moves to 40.
                case 30:
                    takelabel.Draw();
                    TakeDrawSprite();
                    Point cashmenu3base = new Point(1167, 687);
                    cashmenu = new UIText("" + colorcash + "$" + millinttake.ToString() + "" + colorcash + "," + colorcash + "00" + takeint.ToString() + "" + colorcash + "," + take100int.ToString() + "", cashmenu3base, 0.50f, System.Drawing.Color.White, Font.ChaletLondon, true, true, true);
                    cashmenu.Enabled = true;
                    cashmenu.Draw();
                    if (takeint > 9)
                    {
                        takecounterstate = 40;
                    }
                    if (takeint > 999)
                    {
                        millinttake = millinttake + 1;
                        takeint = 13;
                    }
                    if (take100int > 999)
                    {
                        take100int = 100;
                        takeint = takeint + 1;
                    }
                    break;
                // Pads takeint with a single "0"; past 99 it moves to 50.
                case 40:
                    takelabel.Draw();
                    TakeDrawSprite();
                    Point cashmenu4base = new Point(1167, 687);
                    cashmenu = new UIText("" + colorcash + "$" + millinttake.ToString() + "" + colorcash + "," + colorcash + "0" + takeint.ToString() + "" + colorcash + "," + take100int.ToString() + "", cashmenu4base, 0.50f, System.Drawing.Color.White, Font.ChaletLondon, true, true, true);
                    cashmenu.Enabled = true;
                    cashmenu.Draw();
                    if (takeint > 999)
                    {
                        millinttake = millinttake + 1;
                        takeint = 13;
                    }
                    if (takeint > 99)
                    {
                        takecounterstate = 50;
                    }
                    if (take100int > 999)
                    {
                        take100int = 100;
                        takeint = takeint + 1;
                    }
                    break;
                // No padding; below 99 it goes back to 30.
                case 50:
                    takelabel.Draw();
                    TakeDrawSprite();
                    Point cashmenup5base = new Point(1167, 687);
                    cashmenu = new UIText("" + colorcash + "$" + millinttake.ToString() + "" + colorcash + "," + takeint.ToString() + "" + colorcash + "," + take100int.ToString() + "", cashmenup5base, 0.50f, System.Drawing.Color.White, Font.ChaletLondon, true, true, true);
                    cashmenu.Enabled = true;
                    cashmenu.Draw();
                    if (takeint < 99)
                    {
                        takecounterstate = 30;
                    }
                    if (takeint > 999)
                    {
                        millinttake = millinttake + 1;
                        takeint = 13;
                    }
                    if (take100int > 999)
                    {
                        take100int = 100;
                        takeint = takeint + 1;
                    }
                    break;
            }
            // Second pass of the flash machine; together with the first pass, a change of state
            // can take effect within a single tick.
            switch (takeflashstate)
            {
                case 0:
                    colorcash = "~w~";
                    lastseentake = totaltake;
                    takeflashstate = 10;
                    break;
                case 10:
                    if (lastseentake < totaltake)
                    {
                        colorcash = "~g~";
                        flashstarttime = Game.GameTime;
                        takeflashstate = 20;
                    }
                    break;
                case 20:
                    if (Game.GameTime > flashstarttime + 500)
                    {
                        takeflashstate = 0;
                    }
                    break;
            }
            // Runs after the state machines: with mai2 above 1 and the player dead, it waits 5 s,
            // takes off the bag and resets through clear().
            if (mai2 > 1)
            {
                if (Game.Player.Character.IsDead)
                {
                    Wait(5000);
                    eqbag(false);
                    clear();
                }
            }
        }
        /// <summary>
        /// Shows the text as a help message by passing it as one substring component; callers call
        /// it on every tick that the message should stay up.
        /// </summary>
        private void DisplayHelpText(string text)
        {
            Function.Call((Hash)0x8509B634FBE7DA11, "STRING");
            Function.Call(Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, text);
            Function.Call(Hash.END_TEXT_COMMAND_DISPLAY_HELP, 0, 0, 1, -1);
        }
        /// <summary>
        /// Prepares a grab of one stack and hands control to the looting machine, which starts at
        /// step 30 on the same tick. mai 41 keeps state 4 from offering another stack, and
        /// takecounterstate 0 makes the take visible again.
        /// </summary>
        private void createtablelootingscene(Prop loot, Blip blip, string text)
        {
            handatstack = false;
            lootcam = true;
            heistactive = true;
            takecounterstate = 0;
            mai = 41;
            lasthandful = false;
            grabstackblip = blip;
            textlooting = text;
            // The tap prompt and the credit blocks compare against "Cocaine", so "Coke" is renamed
            // here.
            if(textlooting == "Coke")
            {
                textlooting = "Cocaine";
            }
            grabstack = loot;
            // Gold, and "Drives", use the gold dictionary and tighter ranges; every other loot
            // uses the cash dictionary.
            if (text == "Gold" || text == "Drives")
            {
                tablerangefloat2 = 0.33f;
                bagrangefloat2 = 0.36f;
                stackclip = "grab_gold";
                grabanimdict = "anim@scripted@heist@ig1_table_grab@gold@male@";
            }
            else
            {
                tablerangefloat2 = 0.45f;
                bagrangefloat2 = 0.4f;
                stackclip = "grab_cash";
                grabanimdict = "anim@scripted@heist@ig1_table_grab@cash@male@";
            }
            cashtablelooting1index2 = 30;
        }
        /// <summary>
        /// Puts the bag on or takes it off by setting one clothing component. The three story
        /// models use a different component slot from every other model, and 0 clears the drawable
        /// in either case.
        /// </summary>
        private void eqbag(bool on)
        {
            if (on)
            {
                if (Game.Player.Character.Model != "player_zero" && Game.Player.Character.Model != "player_two" && Game.Player.Character.Model != "player_one")
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 45, 0, 2);
                }
                else
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 1, 0, 2);
                }
            }
            else
            {
                if (Game.Player.Character.Model != "player_zero" && Game.Player.Character.Model != "player_two" && Game.Player.Character.Model != "player_one")
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 5, 0, 0, 2);
                }
                else
                {
                    Function.Call(Hash.SET_PED_COMPONENT_VARIATION, Game.Player.Character, 9, 0, 0, 2);
                }
            }
        }
        /// <summary>
        /// Draws the black background behind the take. The texture dictionary is requested on the
        /// first call and drawn once it has loaded, so the first ticks show no background.
        /// </summary>
        private void TakeDrawSprite()
        {
            float screenx = 0.85f;
            float screeny = 0.97f;
            Vector3 resolution = Function.Call<Vector3>(Hash.GET_TEXTURE_RESOLUTION, "timerbars", "all_black_bg");
            float width = 0.21f;
            float height = 0.04f;
            float rotation = 0f;
            System.Drawing.Color spritecolor = System.Drawing.Color.White;
            if (Function.Call<bool>(Hash.HAS_STREAMED_TEXTURE_DICT_LOADED, "timerbars"))
            {
                Function.Call(Hash.DRAW_SPRITE, "timerbars", "all_black_bg", screenx, screeny, width, height, rotation, spritecolor.R, spritecolor.G, spritecolor.B, spritecolor.A);
            }
            else
            {
                Function.Call(Hash.REQUEST_STREAMED_TEXTURE_DICT, "timerbars", false);
            }
        }
        /// <summary>
        /// Creates a blip and leaves it in objblip for the caller. It is added to objblips only
        /// when addtolist is true and the name is not "Island Temple", and the list argument does
        /// not change which list is used.
        /// </summary>
        private void spawnblip(Vector3 pos, string name, int sprite, BlipColor color, bool isshortrange, bool showroute, bool addtolist, List<Blip> list)
        {
            objblip = World.CreateBlip(pos);
            objblip.Sprite = (BlipSprite)sprite;
            objblip.Color = color;
            objblip.Name = name;
            objblip.ShowRoute = showroute;
            objblip.IsShortRange = isshortrange;
            if(addtolist && name != "Island Temple")
            {
                objblips.Add(objblip);
            }
        }
        /// <summary>
        /// Creates a prop and leaves it in temproprdr, then appends it to the given list. If the
        /// model is not valid or not in the game's files, nothing is created and temproprdr is left
        /// unchanged, so a caller reading it then gets the previous prop.
        /// </summary>
        private void spawnproptolistrdr(string modelname, Vector3 pos, Vector3 rot, bool freeze, bool collision, List<Prop> list)
        {
            Model model = new Model(modelname);
            model.Request(10000);
            if (model.IsValid && model.IsInCdImage)
            {
                // Cleared before the wait loops, so temproprdr does not point at the previous prop
                // while this one is being created.
                temproprdr = null;
                while (!model.IsLoaded) Wait(50);
                temproprdr = World.CreateProp(model, pos, rot, false, false);
                while (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, temproprdr)) Wait(50);
                // While deco is true, a further 100 ms pause follows the creation of each prop.
                if (deco)
                {
                    Wait(100);
                }
                temproprdr.HasCollision = collision;
                if (nextnocollision)
                {
                    temproprdr.HasCollision = false;
                }
                temproprdr.FreezePosition = freeze;
                // A large LOD distance keeps the props drawn from far away.
                temproprdr.LodDistance = 9000;
                list.Add(temproprdr);
                lastpropindex = (list.IndexOf(temproprdr));
            }
        }
        /// <summary>
        /// The offset is also used as the spawn position, and AttachTo then moves the prop into
        /// place relative to parent. Collision is set again after attaching, following
        /// nextnocollision.
        /// </summary>
        private void spawnattatchedprop(string model, Vector3 pos, Vector3 rot, Prop parent)
        {
            spawnproptolistrdr(model, pos, rot, true, true, attatchlist);
            temproprdr.AttachTo(parent, 0, pos, rot);
            if (nextnocollision)
            {
                temproprdr.HasCollision = false;
            }
            else
            {
                temproprdr.HasCollision = true;
            }
        }
        /// <summary>
        /// Spawns one ped and leaves it in tped. The optional lists it joins depend on the
        /// arguments and on the atip and atdl fields at the time of the call. The ped is put in the
        /// guard relationship group, so peds spawned by entern join it too.
        /// </summary>
        private void spawnpedtolist(string modelname, Vector3 pos, float heading, bool addtohostagelist, bool givegun, WeaponHash gun, bool equip)
        {
            if (sspawn)
            {
                // The names "tmh" and "tmh2" are aliases for the model held in the tmh field.
                if (modelname == "tmh")
                {
                    modelname = tmh;
                }
                if (modelname == "tmh2")
                {
                    modelname = tmh;
                }
                Model m = new Model(modelname);
                m.Request(10000);
                if (m.IsValid && m.IsInCdImage)
                {
                    // These checks wait at most 50 + 50 + 50 + 2000 ms in all; the ped is created
                    // after them whether or not the model has loaded.
                    if (!m.IsLoaded) Wait(50);
                    if (!m.IsLoaded) Wait(50);
                    if (!m.IsLoaded) Wait(50);
                    if (!m.IsLoaded) Wait(2000);
                    var ped1 = World.CreatePed(m, pos, heading);
                    while (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ped1)) Wait(1000);
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ped1))
                    {
                        ped1.RandomizeOutfit();
                        tped = ped1;
                        tped.RelationshipGroup = Game.GenerateHash("m8tgardscum4");
                        if (givegun)
                        {
                            // Gives the weapon with 999 rounds and selects it.
                            ped1.Weapons.Give(gun, 999, equip, true);
                            ped1.Weapons.Select(gun);
                        }
                        pedlist.Add(ped1);
                        // Peds join interiorpeds when asked to, or while atip is set by entern.
                        if (addtohostagelist || atip)
                        {
                            interiorpeds.Add(ped1);
                        }
                        if (atdl == true)
                        {
                            dp.Add(ped1);
                        }
                        // Peds of these two models are also tracked in coppeds.
                        if(modelname == "s_m_y_cop_01" || modelname == "s_m_y_swat_01")
                        {
                            coppeds.Add(ped1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lighter reset than clearall: it deletes peds, interior props and blips but leaves the
        /// lists filled, then returns the main state to 1 and hides the take.
        /// </summary>
        private void clear()
        {
            foreach (var nnn in pedlist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnn))
                {
                    nnn.Delete();
                }
            }
            foreach (var q in proplist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, q))
                {
                    q.Delete();
                }
            }
            foreach (var q in objblips)
            {
                if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, q))
                {
                    q.Remove();
                }
            }
            mai = 1;
            takecounterstate = -1;
        }
        /// <summary>
        /// Full reset: it deletes peds, hostages, interior props and blips, empties the lists,
        /// turns off the wanted lock and the heist flag, and returns mai to 1. Loot stacks and the
        /// temple props are not touched here.
        /// </summary>
        private void clearall()
        {
            tlist.Clear();
            lootlist.Clear();
            dindexlist.Clear();
            rootlist.Clear();
            holding = false;
            takecounterstate = -1;
            mai = 1;
            heistactive = false;
            hei = -1;
            Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", false);
            reqonce = true;
            wnt = -1;
            initb = false;
            foreach (var ired in interiorpeds)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ired))
                {
                    ired.Delete();
                }
            }
            foreach (var hostie in hostagepeds)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, hostie))
                {
                    hostie.Delete();
                }
            }
            foreach (var nnn in pedlist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnn))
                {
                    nnn.Delete();
                }
            }
            foreach (var q in objblips)
            {
                if (Function.Call<bool>(Hash.DOES_BLIP_EXIST, q))
                {
                    q.Remove();
                }
            }
            foreach (var nnn in proplist)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnn))
                {
                    nnn.Delete();
                }
            }
            proplist.Clear();
            foreach (var nnn in proplist2)
            {
                if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, nnn))
                {
                    nnn.Delete();
                }
            }
            proplist2.Clear();
            pedlist.Clear();
            objblips.Clear();
            objblips2.Clear();
            proplist.Clear();
            proplist2.Clear();
        }
        /// <summary>
        /// Builds four vault rooms at fixed world positions and headings, each through spawnv.
        /// </summary>
        private void spawnvvs()
        {
            holding = false;
            {
                spawnv(new Vector3(-806.3996f, -142.0894f, 27.1753f), 29.4309f);
                spawnv(new Vector3(-302.4957f, -336.4374f, 17.2881f), -90.0187f);
                spawnv(new Vector3(-1095.129f, -2716.688f, -0.1851f), -131.5044f);
                spawnv(new Vector3(-872.728f, -2314.485f, -4.5078f), 69.9117f);
            }
        }
        /// <summary>
        /// Builds one vault room around a root cabinet: walls, two shutters, lamps, three trolleys
        /// and a table with a stack. Every prop hangs off the root, so the whole room follows the
        /// position and heading passed in.
        /// </summary>
        private void spawnv(Vector3 pos, float rot)
        {
            // With "True", exactly one of the three trolleys ends up hidden and without collision;
            // the checks below clear invc once one is hidden.
            if (MyIni.Read("Trolley Count Random", "Settings") == "True")
            {
                invc = true;
            }
            else
            {
                invc = false;
            }
            // The root goes into proplist2, which clearall deletes; the attached props go into
            // attatchlist.
            spawnproptolistrdr("ch_prop_ch_sec_cabinet_02a", pos, new Vector3(0f, 0f, rot), true, true, proplist2);
            rootprop = temproprdr;
            rootlist.Add(rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(0.58f, -0.61f, 0f), new Vector3(0f, 0f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(0.58f, -2.61f, 0f), new Vector3(0f, 0f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-4.00f, 0f, 0f), new Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-6.00f, 0, 0), new Vector3(0, 0, 0), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-10.00f, 0, 0), new Vector3(0, 0, 0), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-10.40f, -0.9f, 0f), new Vector3(0f, 0f, 90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-10.40f, -2.9f, 0f), new Vector3(0f, 0f, 90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-10.40f, -2.9f, 0f), new Vector3(0f, 0f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-10.40f, -0.9f, 0f), new Vector3(0f, 0f, -90f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-4.00f, -4.00f, 0f), new Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-2.00f, -4.00f, 0f), new Vector3(0f, 0f, 0f), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(0, -4.00f, 0f), new Vector3(0, 0, 0), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-6.00f, -4.00f, 0f), new Vector3(0, 0, 0), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-8, -4.00f, 0), new Vector3(0, 0, 0), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-10.0f, -4.00f, 0f), new Vector3(0, 0, 0), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-5.92f, -1.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-7.92f, -1.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-9.92f, -1.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-3.92f, -1.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-1.92f, -1.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-0.080f, -1.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-5.92f, -3.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-7.92f, -3.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-9.92f, -3.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-3.92f, -3.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-1.92f, -3.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-0.080f, -3.88f, 2.37f), new Vector3(90, 0, 180), rootprop);
            // The two shutter props are also kept in gatentablelist.
            spawnattatchedprop("m23_2_prop_m32_shutter_01a", new Vector3(-2.00f, 0.300f, 2.80f), new Vector3(0.00000f, 0.0000f, 0.0000f), rootprop);
            gatentablelist.Add(temproprdr);
            spawnattatchedprop("m23_2_prop_m32_shutter_01a", new Vector3(-7.8f, 0.300f, 2.80f), new Vector3(0.00000f, 0.0000f, 0.0000f), rootprop);
            gatentablelist.Add(temproprdr);
            spawnattatchedprop("ch_prop_ch_sec_cabinet_02a", new Vector3(-10f, 0.17f, 0f), new Vector3(0, 0, 180), rootprop);
            spawnattatchedprop("h4_prop_x17_sub_lampa_large_blue", new Vector3(-1.30f, -1.6f, 2.4f), new Vector3(0f, 0f, -90f), rootprop);
            spawnattatchedprop("h4_prop_x17_sub_lampa_large_blue", new Vector3(-8.00f, -1.6f, 2.4f), new Vector3(0f, 0f, -90f), rootprop);
            // Trolley type from the Trolleys setting: "Cash", "Gold", "Diamonds" or "Random".
            var zuzu = MyIni.Read("Trolleys", "Settings");
            if (zuzu == "Cash")
            {
                vmodel = "ch_prop_ch_cash_trolly_01c";
            }
            if (zuzu == "Gold")
            {
                vmodel = "ch_prop_gold_trolly_01c";
            }
            if (zuzu == "Diamonds")
            {
                vmodel = "ch_prop_diamond_trolly_01c";
            }
            if (zuzu == "Random")
            {
                // Draws 0 to 9: 0 to 3 give a cash trolley, 4 to 6 gold and 7 to 9 diamonds.
                int adsd = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (adsd > -1 && adsd < 4)
                {
                    vmodel = "ch_prop_ch_cash_trolly_01c";
                }
                if (adsd > 3 && adsd < 7)
                {
                    vmodel = "ch_prop_gold_trolly_01c";
                }
                if (adsd > 6 && adsd < 11)
                {
                    vmodel = "ch_prop_diamond_trolly_01c";
                }
            }
            spawnattatchedprop(vmodel, new Vector3(-5f, -0.6f, 0.5f), new Vector3(0, 0, 179), rootprop);
            lootlist.Add(temproprdr);
            ad = temproprdr;
            // A draw from 0 to 4 below 3 (3 in 5) hides this trolley, if none has been hidden yet.
            int aii = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 5);
            if (aii < 3)
            {
                if (invc)
                {
                    temproprdr.IsVisible = false;
                    temproprdr.HasCollision = false;
                    invc = false;
                }
            }
            if (zuzu == "Random")
            {
                int adsdd = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (adsdd > -1 && adsdd < 4)
                {
                    vmodel = "ch_prop_ch_cash_trolly_01c";
                }
                if (adsdd > 3 && adsdd < 7)
                {
                    vmodel = "ch_prop_gold_trolly_01c";
                }
                if (adsdd > 6 && adsdd < 11)
                {
                    vmodel = "ch_prop_diamond_trolly_01c";
                }
            }
            spawnattatchedprop(vmodel, new Vector3(-9.00f, -2.3f, 0.5f), new Vector3(0, 0, -87), rootprop);
            lootlist.Add(temproprdr);
            bd = temproprdr;
            // With a fixed Trolleys setting, aii keeps its first value, so the second trolley is
            // hidden only if the first draw was under 3 while invc was still set, and by then invc
            // has been cleared.
            if (zuzu == "Random") aii = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 5);
            if (aii < 3)
            {
                if (invc)
                {
                    temproprdr.IsVisible = false;
                    temproprdr.HasCollision = false;
                    invc = false;
                }
            }
            // The third trolley's type is drawn even when Trolleys is fixed, with the same 4, 3
            // and 3 split.
            int adsds = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
            if (adsds > -1 && adsds < 4)
            {
                vmodel = "ch_prop_ch_cash_trolly_01c";
            }
            if (adsds > 3 && adsds < 7)
            {
                vmodel = "ch_prop_gold_trolly_01c";
            }
            if (adsds > 6 && adsds < 11)
            {
                vmodel = "ch_prop_diamond_trolly_01c";
            }
            spawnattatchedprop(vmodel, new Vector3(0, -1.3f, 0.5f), new Vector3(0, 0, 90), rootprop);
            lootlist.Add(temproprdr);
            cd = temproprdr;
            aii = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 5);
            if (aii < 3)
            {
                if (invc)
                {
                    temproprdr.IsVisible = false;
                    temproprdr.HasCollision = false;
                    invc = false;
                }
            }
            // If invc is still set, no trolley has been hidden yet, so one is picked from 0 to 14:
            // 0 to 5 hide ad, 6 to 10 bd and 11 to 14 cd.
            if (invc)
            {
                invc = false;
                int ad2 = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 15);
                if (ad2 > -1 && ad2 < 6)
                {
                    ad.IsVisible = false;
                    ad.HasCollision = false;
                }
                if (ad2 > 5 && ad2 < 11)
                {
                    bd.IsVisible = false;
                    bd.HasCollision = false;
                }
                if (ad2 > 10 && ad2 < 16)
                {
                    cd.IsVisible = false;
                    cd.HasCollision = false;
                }
            }
            // The table becomes the new root, so the stack is placed 0.85 above it.
            spawnattatchedprop("tr_prop_tr_table_vault_01a", new Vector3(-4.5f, -3.00f, 0f), new Vector3(0, 0, 0), rootprop);
            rootprop = temproprdr;
            zuzu = MyIni.Read("Tables", "Settings");
            if (zuzu == "Random")
            {
                // Draws 0 to 9: below 7 (7 in 10) gives cash, otherwise gold.
                int abii = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                if (abii < 7)
                {
                    bmodel = "h4_prop_h4_cash_stack_01a";
                }
                else
                {
                    bmodel = "h4_prop_h4_gold_stack_01a";
                }
            }
            if (zuzu == "Gold")
            {
                bmodel = "h4_prop_h4_gold_stack_01a";
            }
            if (zuzu == "Cash")
            {
                bmodel = "h4_prop_h4_cash_stack_01a";
            }
            spawnattatchedprop(bmodel, new Vector3(0, 0.03f, 0.85f), new Vector3(0, 0, 180), rootprop);
            tlist.Add(temproprdr);
        }
        /// <summary>
        /// Takes the player into an interior: it fades out, teleports and, when init is set, builds
        /// the loot, the crowd and the bartender before fading back in. outpos and outhed1 keep the
        /// position and heading passed in; control and invincibility are restored at the end.
        /// </summary>
        private void entern(Vector3 pos, float hed)
        {
            bool newspawns = true;
            Function.Call(Hash.REQUEST_ANIM_DICT, "mini@strip_club@drink@one");
            hostagepeds.Add(null);
            coppeds.Add(null);
            pedlist.Add(null);
            proplist.Add(null);
            proplist2.Add(null);
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@player@freemode@tun_prep_grab_midd_ig3@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig15_safe_crack@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@amb@nightclub@mini@dance@dance_solo@shuffle@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@amb@nightclub@mini@dance@dance_solo@techno_karate@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@amb@nightclub@mini@dance@dance_solo@sand_trip@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@amb@nightclub@mini@dance@dance_solo@jumper@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@amb@nightclub@mini@dance@dance_solo@beach_boxing@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@heists@ornate_bank@grab_cash");
            Function.Call(Hash.REQUEST_ANIM_DICT, "mini@strip_club@drink@idle_a");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@gold@male@");
            Function.Call(Hash.REQUEST_ANIM_DICT, "anim@scripted@heist@ig1_table_grab@cash@male@");
            initb = true;
            // Loads the interior that the player is teleported into.
            Function.Call(Hash.REQUEST_IPL, "h4_dlc_int_02_h4");
            ftime = true;
            outhed1 = hed;
            outpos = pos;
            // The player stays frozen and invincible until the fade-in at the end of this method.
            Game.Player.CanControlCharacter = false;
            Game.Player.Character.IsInvincible = true;
            if (newspawns)
            {
                Game.FadeScreenOut(1000);
            }
            Wait(1000);
            Game.Player.Character.Position = new Vector3(1578.37f, 254.19f, -46.01f);
            Game.Player.Character.Heading = 175;
            // The interior contents are built only when init is set, and init is cleared at the
            // end of the block, so a second call before a reset builds nothing.
            if (init)
            {
                sidelooted = false;
                ssc = 0;
                tr = true;
                haskeys = false;
                heistactive = false;
                totaltake = 0;
                take100int = 0;
                takeint = 0;
                millinttake = 0;
                sidelooted = false;
                scrmtimer = -458641;
                // With Random Loot "True", a draw from 0 to 9 gives a cash table for 0 to 3 (4 in
                // 10) and a safe for 4 to 9.
                if (MyIni.Read("Random Loot", "Settings") == "True")
                {
                    int rl = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 10);
                    if (rl < 4)
                    {
                        bmodel = "h4_prop_h4_cash_stack_01a";
                        spawnproptolistrdr("h4_prop_h4_table_isl_01a", new Vector3(1573.5582f, 256.2625f, -47.0031f), new Vector3(0.0000f, 0.0000f, -85.3364f), true, true, proplist);
                        spawnproptolistrdr("h4_prop_h4_cash_stack_01a", new Vector3(1573.4241f, 256.2242f, -46.0579f), new Vector3(0.0000f, 0.0000f, -85.2090f), true, true, proplist);
                        lever = temproprdr;
                        spawnblip(new Vector3(1573.4241f, 256.2242f, -46.0579f), "Cash", 272, BlipColor.Green, true, false, true, objblips);
                        l1b = objblip;
                    }
                    if (rl > 3)
                    {
                        bmodel = "xm3_prop_xm3_safe_01a";
                        spawnproptolistrdr("xm3_prop_xm3_safe_01a", new Vector3(1573.6233f, 256.6915f, -47.0051f), new Vector3(0.0000f, 0.0000f, -90.5324f), true, true, proplist);
                        lever = temproprdr;
                        spawnblip(new Vector3(1573.6233f, 256.6915f, -47.0051f), "Safe", 814, BlipColor.Green, true, false, true, objblips);
                        l1b = objblip;
                    }
                }
                else
                {
                    // Otherwise the Loot value must match exactly, including case, such as "Cash"
                    // or "Cocaine"; other values spawn no loot here.
                    if (MyIni.Read("Loot", "Settings") == "Cash")
                    {
                        bmodel = "h4_prop_h4_cash_stack_01a";
                        spawnproptolistrdr("h4_prop_h4_table_isl_01a", new Vector3(1573.5582f, 256.2625f, -47.0031f), new Vector3(0.0000f, 0.0000f, -85.3364f), true, true, proplist);
                        spawnproptolistrdr("h4_prop_h4_cash_stack_01a", new Vector3(1573.4241f, 256.2242f, -46.0579f), new Vector3(0.0000f, 0.0000f, -85.2090f), true, true, proplist);
                        lever = temproprdr;
                        spawnblip(new Vector3(1573.4241f, 256.2242f, -46.0579f), "Cash", 272, BlipColor.Green, true, false, true, objblips);
                        l1b = objblip;
                    }
                    if (MyIni.Read("Loot", "Settings") == "Gold")
                    {
                        bmodel = "h4_prop_h4_gold_stack_01a";
                        spawnproptolistrdr("h4_prop_h4_table_isl_01a", new Vector3(1573.5582f, 256.2625f, -47.0031f), new Vector3(0.0000f, 0.0000f, -85.3364f), true, true, proplist);
                        spawnproptolistrdr("h4_prop_h4_gold_stack_01a", new Vector3(1573.4241f, 256.2242f, -46.0579f), new Vector3(0.0000f, 0.0000f, -85.2090f), true, true, proplist);
                        lever = temproprdr;
                        spawnblip(new Vector3(1573.4241f, 256.2242f, -46.0579f), "Gold", 618, BlipColor.Yellow, true, false, true, objblips);
                        l1b = objblip;
                    }
                    if (MyIni.Read("Loot", "Settings") == "Cocaine")
                    {
                        bmodel = "h4_prop_h4_coke_stack_01a";
                        spawnproptolistrdr("h4_prop_h4_table_isl_01a", new Vector3(1573.5582f, 256.2625f, -47.0031f), new Vector3(0.0000f, 0.0000f, -85.3364f), true, true, proplist);
                        spawnproptolistrdr("h4_prop_h4_coke_stack_01a", new Vector3(1573.4241f, 256.2242f, -46.0579f), new Vector3(0.0000f, 0.0000f, -85.2090f), true, true, proplist);
                        lever = temproprdr;
                        spawnblip(new Vector3(1573.4241f, 256.2242f, -46.0579f), "Coke", 514, BlipColor.White, true, false, true, objblips);
                        l1b = objblip;
                    }
                    if (MyIni.Read("Loot", "Settings") == "Weed")
                    {
                        bmodel = "h4_prop_h4_weed_stack_01a";
                        spawnproptolistrdr("h4_prop_h4_table_isl_01a", new Vector3(1573.5582f, 256.2625f, -47.0031f), new Vector3(0.0000f, 0.0000f, -85.3364f), true, true, proplist);
                        spawnproptolistrdr("h4_prop_h4_weed_stack_01a", new Vector3(1573.4241f, 256.2242f, -46.0579f), new Vector3(0.0000f, 0.0000f, -85.2090f), true, true, proplist);
                        lever = temproprdr;
                        spawnblip(new Vector3(1573.4241f, 256.2242f, -46.0579f), "Weed", 496, (BlipColor)52, true, false, true, objblips);
                        l1b = objblip;
                    }
                    if (MyIni.Read("Loot", "Settings") == "Safe")
                    {
                        bmodel = "xm3_prop_xm3_safe_01a";
                        spawnblip(new Vector3(1573.6233f, 256.6915f, -47.0051f), "Safe", 814, BlipColor.Green, true, false, true, objblips);
                        l1b = objblip;
                        spawnproptolistrdr("xm3_prop_xm3_safe_01a", new Vector3(1573.6233f, 256.6915f, -47.0051f), new Vector3(0.0000f, 0.0000f, -90.5324f), true, true, proplist);
                        lever = temproprdr;
                    }
                }
                // A codes prop goes with a safe; onfr records which of the two places was used.
                if (bmodel == "xm3_prop_xm3_safe_01a")
                {
                    int codessd = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 1);
                    if (codessd == 0)
                    {
                        spawnproptolistrdr("h4_prop_h4_codes_01a", new Vector3(1572.3044f, 248.8791f, -45.8914f), new Vector3(0.0000f, 0.0000f, -81.4219f), true, true, proplist);
                        onfr = false;
                        l2 = temproprdr;
                    }
                    else
                    {
                        spawnproptolistrdr("h4_prop_h4_codes_01a", new Vector3(1569.846f, 246.5862f, -45.9637f), new Vector3(0.0000f, 0.0000f, -151.9478f), true, true, proplist);
                        onfr = true;
                        l2 = temproprdr;
                    }
                }
                ftimet = 60000;
                init = false;
                pedlist.Clear();
                foreach (var ired in interiorpeds)
                {
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ired))
                    {
                        ired.Delete();
                    }
                }
                int tred = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 3);
                if (tred == 0)
                {
                    vmodel = "a_f_y_business_04";
                }
                if (tred == 1)
                {
                    vmodel = "a_f_y_business_02";
                }
                if (tred == 2)
                {
                    vmodel = "a_f_y_business_01";
                }
                if (tred == 3)
                {
                    vmodel = "a_f_y_business_03";
                }
                // While atip is set, every ped spawned below also joins interiorpeds.
                atip = true;
                interiorpeds.Clear();
                cs = false;
                spawnpedtolist(vmodel, new Vector3(1575.1f, 248.68f, -46.01f), 284f, true, false, WeaponHash.Unarmed, false);
                // Peds spawned while atdl is set join dp and dance later: these are the eight
                // spawns up to the one just before atdl is cleared.
                atdl = true;
                rnd();
                spawnpedtolist(vmodel, new Vector3(1560.0f, 250.56f, -49.00f), 94.00f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1560.0f, 249.51f, -49.00f), 132.0f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1559.94f, 248.6f, -49.00f), 114.91f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1558.7f, 248.46f, -49.00f), 76.31f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1557.63f, 250.02f, -49.00f), 43.50f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1560.9f, 251.01f, -49.00f), 250.9f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1561.47f, 248.51f, -49.00f), 36.42f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1559.96f, 247.55f, -49.00f), 158.0f, true, true, WeaponHash.Unarmed, false);
                atdl = false;
                rnd();
                spawnpedtolist(vmodel, new Vector3(1564.06f, 251.06f, -46.01f), 95.73f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1564.23f, 249.47f, -46.01f), 69.50f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1559.21f, 255.32f, -46.01f), 186.0f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1560.62f, 255.35f, -46.01f), 145.75f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1555.54f, 255.37f, -46.01f), 177.0f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1554.3f, 25503, -46.01f), 140.0f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1551.16f, 255.48f, -46.01f), 166.50f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1545.29f, 249.19f, -49.00f), 270.0f, true, false, WeaponHash.Unarmed, false);
                rnd();
                spawnpedtolist(vmodel, new Vector3(1545.11f, 243.82f, -49.00f), 270.0f, true, false, WeaponHash.Unarmed, false);
                sspawn = true;
                cs = true;
                // The bartender is spawned with cs set; tped is copied before the next spawn
                // replaces it.
                spawnpedtolist("s_f_y_bartender_01", new Vector3(1569.54f, 250.23f, -46.00f), 90f, true, false, WeaponHash.Unarmed, false);
                bartenderped = tped;
                Wait(500);
                while (!Function.Call<bool>(Hash.DOES_ENTITY_EXIST, bartenderped))
                {
                    Wait(50);
                }
                // Both props are created at the bartender, then moved by the synchronized scene.
                spawnproptolistrdr("prop_cs_shot_glass", bartenderped.Position, bartenderped.Rotation, true, false, proplist);
                sg = temproprdr;
                spawnproptolistrdr("ba_prop_battle_whiskey_opaque_s", bartenderped.Position, bartenderped.Rotation, true, false, proplist);
                wb = temproprdr;
                atip = false;
                // The scene anchor is offset from the bartender: X + 1 - 0.5 + 0.2 = X + 0.7, Y -
                // 1.7 + 0.13 = Y - 1.57 and Z + 0.83 + 0.183 = Z + 1.013, with a heading 90
                // degrees less.
                drinkp = new Vector3(bartenderped.Position.X + 1 - 0.5f + 0.200f, bartenderped.Position.Y - 1.7f + 0.13f, bartenderped.Position.Z + 0.83f + 0.183f);
                drinkz = bartenderped.Rotation.Z - 90f;
                vindex = Function.Call<int>(Hash.CREATE_SYNCHRONIZED_SCENE, drinkp.X, drinkp.Y, drinkp.Z, 0f, 0f, drinkz, 2);
                Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, sg, vindex, "idle_a_shot_glass", "mini@strip_club@drink@idle_a", 1.0f, -1.0f, 0, 1148846080);
                Function.Call(Hash.PLAY_SYNCHRONIZED_ENTITY_ANIM, wb, vindex, "idle_a_whiskey", "mini@strip_club@drink@idle_a", 1.0f, -1.0f, 0, 1148846080);
                // Rate 0 holds the glass and bottle still in the scene's first pose while the
                // bartender loops his own clip.
                Function.Call(Hash.SET_SYNCHRONIZED_SCENE_RATE, vindex, 0.00f);
                bartenderped.Task.PlayAnimation("mini@strip_club@drink@idle_a", "idle_a_bartender", 1.0f, -1, AnimationFlags.Loop);
                bz = bartenderped.Heading;
                bp = bartenderped.Position;
                // Each dancer gets a random dance dictionary and clip, with vmodel and vmodel2
                // used as temporary strings for the two names.
                foreach (var ned in dp)
                {
                    if (Function.Call<bool>(Hash.DOES_ENTITY_EXIST, ned))
                    {
                        int adfsd = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 5);
                        switch (adfsd)
                        {
                            case 0:
                                vmodel = "anim@amb@nightclub@mini@dance@dance_solo@shuffle@";
                                break;
                            case 1:
                                vmodel = "anim@amb@nightclub@mini@dance@dance_solo@jumper@";
                                break;
                            case 2:
                                vmodel = "anim@amb@nightclub@mini@dance@dance_solo@sand_trip@";
                                break;
                            case 3:
                                vmodel = "anim@amb@nightclub@mini@dance@dance_solo@techno_karate@";
                                break;
                            case 4:
                                vmodel = "anim@amb@nightclub@mini@dance@dance_solo@beach_boxing@";
                                break;
                            case 5:
                                vmodel = "anim@amb@nightclub@mini@dance@dance_solo@shuffle@";
                                break;
                        }
                        adfsd = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 5);
                        switch (adfsd)
                        {
                            case 0:
                                vmodel2 = "med_center";
                                break;
                            case 1:
                                vmodel2 = "med_center_up";
                                break;
                            case 2:
                                vmodel2 = "med_center_down";
                                break;
                            case 3:
                                vmodel2 = "low_center_down";
                                break;
                            case 4:
                                vmodel2 = "low_center";
                                break;
                            case 5:
                                vmodel2 = "low_center_up";
                                break;
                        }
                        ned.Task.PlayAnimation(vmodel, vmodel2, 1.0f, -1, true, 1f);
                    }
                }
            }
            Wait(1000);
            Game.FadeScreenIn(1000);
            Game.Player.CanControlCharacter = true;
            Game.Player.Character.IsInvincible = false;
            // Hands control back to the main machine at state 2.
            mai = 2;
        }
        private void rndd()
        {
        }
        /// <summary>
        /// Starts a music event and turns off the game's wanted-level music so it does not play
        /// over it. The stop paths turn the flag back on.
        /// </summary>
        private void music(string song)
        {
            Function.Call(Hash.TRIGGER_MUSIC_EVENT, song);
            Function.Call(Hash.SET_AUDIO_FLAG, "WantedMusicDisabled", true);
        }
        /// <summary>
        /// Sets vmodel to a ped model by a random draw; callers run it before each
        /// spawnpedtolist(vmodel, ...) so the spawn reads a model name rather than a loot name.
        /// </summary>
        private void rnd()
        {
            int rndped = Function.Call<int>(Hash.GET_RANDOM_INT_IN_RANGE, 0, 0);
            switch (rndped)
            {
                case 0:
                    vmodel = "s_m_m_highsec_02";
                    break;
                case 1:
                    vmodel = "a_f_y_bevhills_03";
                    break;
                case 2:
                    vmodel = "a_f_y_bevhills_02";
                    break;
                case 3:
                    vmodel = "a_f_y_bevhills_01";
                    break;
                case 4:
                    vmodel = "a_f_o_soucent_02";
                    break;
                case 5:
                    vmodel = "a_f_m_bevhills_01";
                    break;
                case 6:
                    vmodel = "a_f_m_bevhills_02";
                    break;
                case 7:
                    vmodel = "a_f_y_clubcust_02";
                    break;
                case 8:
                    vmodel = "a_f_y_hipster_01";
                    break;
                case 9:
                    vmodel = "a_f_y_vinewood_03";
                    break;
                case 10:
                    vmodel = "a_m_m_bevhills_01";
                    break;
                case 11:
                    vmodel = "a_m_y_breakdance_01";
                    break;
                case 12:
                    vmodel = "a_m_y_eastsa_02";
                    break;
                case 13:
                    vmodel = "a_m_y_ktown_01";
                    break;
                case 14:
                    vmodel = "a_m_y_genstreet_01";
                    break;
                case 15:
                    vmodel = "a_m_y_latino_01";
                    break;
                case 16:
                    vmodel = "a_m_y_eastsa_01";
                    break;
                case 17:
                    vmodel = "a_m_m_og_boss_01";
                    break;
            }
        }
    }
}
