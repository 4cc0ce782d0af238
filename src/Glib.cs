/*
 * Drives an ambient talking character: it keeps one random line ready from a pool picked by
 * language and role, and when the player comes within 3 units while no instance is talking, it
 * plays a random voice clip, puts the WanderingCharacter into idle, shows the line through
 * SpeechEntity and blocks further talk for a time scaled to the line's length. Start caches the
 * player and SpeechEntity, then fills the pool through initSentences, which dispatches on
 * GUIManager's current language to one of seven fill methods that each end by drawing the first
 * line with setNextSentence. Update does its work only on every eleventh frame, and on each of
 * those ticks it either speaks the pending line or draws a fresh one. The static
 * isCurrentlySpeaking flag is shared by every instance, so while one instance's line runs the
 * others stay quiet; resetSpeech clears it after the line's duration plus two seconds.
 */
using UnityEngine;
using System.Collections;

public class Glib : MonoBehaviour
{
    /// <summary>
    /// The line that will be shown the next time this object speaks. setNextSentence replaces it on
    /// every active tick, and Update passes it to SpeechEntity.saySomething when the player is in
    /// range.
    /// </summary>
    private string whatToSay;
    /// <summary>
    /// Holds the line drawn before the current one, so setNextSentence can refuse to draw the same
    /// text twice in a row. It starts null, so the first draw is never rejected.
    /// </summary>
    private string previousSentence;
    /// <summary>
    /// Looked up from the static PlatformerPlayerPlus.thePlayer rather than assigned. It may still
    /// be null after Start; Update then repeats the lookup and skips that tick until a player is
    /// found.
    /// </summary>
    private PlatformerPlayerPlus player;
    /// <summary>
    /// Taken from this GameObject in Start. Update uses it to show a line and to stop its speech
    /// member when the level ends, and it does so without a null check, so the object needs a
    /// SpeechEntity component.
    /// </summary>
    private SpeechEntity speech;
    /// <summary>
    /// Selects the 131-line pool. Each fill method checks it before isTribe, so while it is true
    /// isTribe has no effect; when it is false, isTribe chooses between the 19-line tribe pool and
    /// the 3-line pool.
    /// </summary>
    public bool isGlib = true;
    /// <summary>
    /// Sized for the Glib pool: in that role the fill methods write indices 0 to 130 into this
    /// array in place, so its length has to stay at 131. The other two roles replace the array with
    /// a new one of exactly their own size, and setNextSentence draws over whatever length is
    /// present.
    /// </summary>
    string[] sentences = new string[131];
    /// <summary>
    /// Twelve voice clips. Update picks a number from 1 to 12 each time a line is spoken and plays
    /// the clip with that number, or only 1 to 5 in scene 22.
    /// </summary>
    public AudioClip speech1;
    public AudioClip speech2;
    public AudioClip speech3;
    public AudioClip speech4;
    public AudioClip speech5;
    public AudioClip speech6;
    public AudioClip speech7;
    public AudioClip speech8;
    public AudioClip speech9;
    public AudioClip speech10;
    public AudioClip speech11;
    public AudioClip speech12;
    /// <summary>
    /// Read only when isGlib is false: true gives the 19-line tribe pool, false the 3-line pool.
    /// </summary>
    public bool isTribe;
    /// <summary>
    /// Latches after the level-ending stop call so that call is made once per instance. Nothing in
    /// this class resets it.
    /// </summary>
    bool stopDone;
    /// <summary>
    /// Frame counter that throttles Update; the check at the top of Update explains the cycle.
    /// </summary>
    int updateCount;
    /// <summary>
    /// Seconds the pending line will be shown. setNextSentence sets it to 1.5 plus 0.08 per
    /// character; the 1.5 here is only the value before the first draw.
    /// </summary>
    float currentCharacterLength = 1.5f;

    /// <summary>
    /// Static, so one flag is shared by every instance in the scene. While it is true no instance
    /// starts a new line. The instance that speaks sets it, and that same instance's resetSpeech
    /// coroutine clears it.
    /// </summary>
    public static bool isCurrentlySpeaking = false;

    /// <summary>
    /// Runs once before the first Update. The pool has to be filled here, because Update calls
    /// setNextSentence on its first active tick and that indexes into sentences.
    /// </summary>
    void Start()
    {
        if (!player)
        {
            // thePlayer may not be set yet when this Start runs; Update repeats the same lookup on
            // every active tick until it succeeds.
            player = PlatformerPlayerPlus.thePlayer;
        }
        // GetComponent finds the SpeechEntity on this same GameObject; the result is kept for the
        // object's lifetime.
        speech = GetComponent<SpeechEntity>();
        // Fills the pool and draws the first line, so whatToSay and currentCharacterLength hold
        // real values before Update can speak.
        initSentences();
        // A static field keeps its value beyond this object. Without this reset, a true value left
        // behind (for example by an object destroyed before its resetSpeech finished, since Unity
        // stops a destroyed object's coroutines) would silence every instance. Any instance's
        // Start clears the flag, including one that starts while another instance is mid-line.
        isCurrentlySpeaking = false;
    }

    /// <summary>
    /// Each active tick has two outcomes: speak the pending line when the player is within range
    /// and no instance is speaking, or else draw a new line. The level-end check runs first and
    /// does not return, so the tick goes on to one of those outcomes either way.
    /// </summary>
    void Update()
    {
        // Throttle: calls that find 0 to 9 increment and return, and the call that finds 10 resets
        // to 0 and goes on. So the body below runs on one frame out of eleven, about 5.5 times a
        // second at 60 frames per second.
        if (updateCount < 10)
        {
            updateCount++;
            return;
        }

        updateCount = 0;

        // Also guards isPonchoClose, which reads player.transform. The tick that finds the player
        // returns without doing anything else, so the first check happens eleven frames later.
        if (!player)
        {
            player = PlatformerPlayerPlus.thePlayer;
            return;
        }

        // Reads GameManager's current state on every active tick. STATE_ENDING_LEVEL triggers a
        // one-time stop of the SpeechEntity's speech member; the rest of the tick still runs.
        if (GameManager.theGameManager.currentGameState == GameManager.gameState.STATE_ENDING_LEVEL)
        {
            if (!stopDone)
            {
                // Goes through the speech member of the cached SpeechEntity, so that component
                // must exist by the time the level ends.
                speech.speech.Stop();
                stopDone = true;
            }
        }

        // Both conditions must hold: the player is no more than 3 units away, and no instance
        // holds the shared flag. The flag alone also keeps this instance from speaking again until
        // its own line plus two seconds have passed.
        if (isPonchoClose() && !isCurrentlySpeaking)
        {
            // Draws the line right before speaking, so the duration setNextSentence computes
            // belongs to the same text that saySomething receives below. The new line always
            // differs in text from the one drawn on the previous active tick.
            setNextSentence();

            //Random speech sounds
            int randomSpeech;
            // Unity's integer Random.Range excludes its maximum, so this yields 1 to 12, one value
            // per clip.
            randomSpeech = Random.Range(1, 13);
            // In scene index 22 the choice narrows to 1 to 5, again excluding the maximum of 6, so
            // only speech1 to speech5 play there.
            if (GameManager.theGameManager.currentScene == 22)
            {
                randomSpeech = Random.Range(1, 6);
            }
            // Each case plays the clip with the same number through this object's AudioSource.
            // PlayOneShot lets the clip overlap anything already playing on that source, and
            // MusicManager's maxSFXVolume is passed as its volume scale. GetComponent is called
            // without a check, so the object needs an AudioSource.
            switch (randomSpeech)
            {
                case 1:
                    GetComponent<AudioSource>().PlayOneShot(speech1,MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 2:
                    GetComponent<AudioSource>().PlayOneShot(speech2, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 3:
                    GetComponent<AudioSource>().PlayOneShot(speech3, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 4:
                    GetComponent<AudioSource>().PlayOneShot(speech4, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 5:
                    GetComponent<AudioSource>().PlayOneShot(speech5, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 6:
                    GetComponent<AudioSource>().PlayOneShot(speech6, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 7:
                    GetComponent<AudioSource>().PlayOneShot(speech7, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 8:
                    GetComponent<AudioSource>().PlayOneShot(speech8, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 9:
                    GetComponent<AudioSource>().PlayOneShot(speech9, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 10:
                    GetComponent<AudioSource>().PlayOneShot(speech10, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 11:
                    GetComponent<AudioSource>().PlayOneShot(speech11, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                case 12:
                    GetComponent<AudioSource>().PlayOneShot(speech12, MusicManager.theMusicManager.maxSFXVolume);
                    break;
                default:
                    GetComponent<AudioSource>().PlayOneShot(speech1, MusicManager.theMusicManager.maxSFXVolume);
                    break;
            }

            // Puts the WanderingCharacter into idle while the line is shown; this object needs
            // that component as well.
            GetComponent<WanderingCharacter>().isIdle = true;
            // Stopping by name before starting by name restarts idleTimer from the beginning
            // instead of running a second copy. The string form of StopCoroutine only stops
            // coroutines that were started with the same string on that same component.
            GetComponent<WanderingCharacter>().StopCoroutine("idleTimer");
            GetComponent<WanderingCharacter>().StartCoroutine("idleTimer");
            // The Animator is optional: its idle bool is set only when one is attached.
            if (GetComponent<Animator>())
            {
                GetComponent<Animator>().SetBool("idle", true);
            }
            // Passes the duration computed with the line. For "Hmm..." that is 1.5 + 6 × 0.08,
            // about 1.98 seconds.
            speech.saySomething(whatToSay, currentCharacterLength);

            // Set as the line starts, so every other instance skips speaking from its next active
            // tick onward.
            isCurrentlySpeaking = true;
            // Started by name on this component. It clears the flag after currentCharacterLength +
            // 2 seconds, so the "Hmm..." example blocks all instances for about 3.98 seconds.
            StartCoroutine("resetSpeech");
        }
        else
        {
            // Redraws on every active tick that does not speak, so previousSentence keeps rolling.
            // The speaking branch draws once more before it talks, so the text shown when the
            // player arrives comes from that later draw.
            setNextSentence();
        }
    }

    /// <summary>
    /// Dispatches on GUIManager.theGuiManager.currentLanguage to one of seven fill methods; each
    /// chooses its pool by role and ends with a draw. For any other language value nothing is
    /// filled or drawn here, and sentences keeps whatever it already held. A language change only
    /// reaches this object when this method runs again.
    /// </summary>
    public void initSentences()
    {
        switch (GUIManager.theGuiManager.currentLanguage)
        {
            case GUIManager.Languages.ENGLISH:
                initSentencesEnglish();
                break;
            case GUIManager.Languages.FRENCH:
                initSentencesFrench();
                break;
            case GUIManager.Languages.GERMAN:
                initSentencesGerman();
                break;
            case GUIManager.Languages.ITALIAN:
                initSentencesItalian();
                break;
            case GUIManager.Languages.SPANISH:
                initSentencesSpanish();
                break;
            case GUIManager.Languages.DUTCH:
                initSentencesDutch();
                break;
            case GUIManager.Languages.PORTUGEUSE:
                initSentencesPortugeuse();
                break;
        }
    }
    /// <summary>
    /// Fills sentences with English text for the current role and draws the first line. The Glib
    /// branch writes into the existing 131-slot array, so each index from 0 to 130 gets a value.
    /// The other branches allocate an array of exactly the size they fill, so the array length
    /// always equals the line count of the active pool and the uniform draw covers all of them.
    /// </summary>
    void initSentencesEnglish()
    {
        // Glib role: 131 lines, each with a 1 in 131 chance on a fresh draw, apart from rejecting
        // a repeat of the previous text.
        if (isGlib)
        {
            sentences[0] = "Should you not be wearing a Sombrero as well?";
            sentences[1] = "......";
            sentences[2] = "One is a glib; a thinking robot.";
            // The # counts toward the duration like any other character: this line is 45
            // characters long, so it is shown for 1.5 + 45 × 0.08, about 5.1 seconds.
            sentences[3] = "Pondering existence is#a useless endeavour...";
            sentences[4] = "It has been 219146 days#since the Great Calamity.";
            sentences[5] = "What is that thing you wear?";
            sentences[6] = "You are an odd little thing...";
            sentences[7] = "Hmm...";
            sentences[8] = "Perhaps... hmm.";
            sentences[9] = "Even though the Old Ones#are gone, one still has purpose.";
            sentences[10] = "One will never retain corrupted code.#Thinkers are always needed.";
            sentences[11] = "The Old Ones are all dead.";
            sentences[12] = "The Old Ones once ruled this world.";
            sentences[13] = "We are becoming corrupted... #Everything will turn to madness, soon.";
            sentences[14] = "Powercells keep us energised. #They are very valuable.";
            sentences[15] = "The world is slowly recovering from#The Great Calamity.";
            sentences[16] = "Am I alive?";
            sentences[17] = "No entity has retained memory of The Great Calamity...";
            sentences[18] = "There is something #different about you, little one.";
            sentences[19] = "Is that a... Poncho? Hmm...";
            sentences[20] = "The Maker... #perhaps he's never coming back.";
            sentences[21] = "The Maker created all of us.";
            sentences[22] = "Without Purpose, we cannot exist...";
            sentences[23] = "Without Purpose, we will go mad.";
            sentences[24] = "Old Data tells of a robot who will change the world.";
            sentences[25] = "We are all confined to a single plane...";
            sentences[26] = "I compute, therefore I am. I think...";
            sentences[27] = "54 68 65 20 4d 61 6b 65 72 20 4c 69 76 65 73.";
            sentences[28] = "Some of our data has been encoded in numbers... #secrets perhaps?";
            sentences[29] = "Red, suits you, sir.";
            sentences[30] = "Your Poncho is probably the only #thing that makes you special. Probably.";
            sentences[31] = "A Companion of mine shut down yesterday. #He was only 896...";
            sentences[32] = "59 6f 75 20 61 72 65 20 61 6c 6f 6e 65.";
            sentences[33] = "48 65 78 20 69 73 20 63 6f 6f 6c.";
            sentences[34] = "You will need light to #explore the caves...";
            sentences[35] = "Maybe the Old Ones never existed...";
            sentences[36] = "The Old Ones are destroyers of worlds.";
            sentences[37] = "The Old Ones will eat you.";
            sentences[38] = "The Maker is the last of the Old Ones.";
            sentences[39] = "Your Poncho makes no sense.";
            sentences[40] = "Powercells keep us alive.";
            sentences[41] = "Knowledge is the one true good. #Ignorance is the one true evil.";
            sentences[42] = "I am now " + (612 + Random.Range(1,85)) +" years of age.";
            sentences[43] = "How does one prove existence?";
            sentences[44] = "Nothing truly exists.";
            sentences[45] = "Everything you see is a result of#destruction made into creation.";
            sentences[46] = "The Mannequin tribe believe#they are Old Ones.";
            sentences[47] = "I can't remember what my#master looks like...";
            sentences[48] = "Some robots have become#corrupted and super angsty.";
            sentences[49] = "When am I going to die?";
            sentences[50] = "I don't want to break.";
            sentences[51] = "All the robots are breaking... #time has broken them.";
            sentences[52] = "There is so much I still want to do,#but nothing lasts forever...";
            sentences[53] = "Nothing lasts forever.";
            sentences[54] = "Without the old ones, many#of us have no purpose anymore.";
            sentences[55] = "Without purpose, we will all be broken.";
            sentences[56] = "Philosophy still has a place#in this world, right?";
            sentences[57] = "A tree falls in the woods...";
            sentences[58] = "Everything is in ruins...";
            sentences[59] = "The earth is taking back the land.";
            sentences[60] = "Over the last few centuries, everything#has turned to rust and ruin.";
            sentences[61] = "Only the trees are still alive.";
            sentences[62] = "How long do I have to exist?";
            sentences[63] = "I wonder...";
            sentences[64] = "I can feel insects in my head.";
            sentences[65] = "I miss the old ones.";
            sentences[66] = "You could break things if you learned to Smash...";
            sentences[67] = "The maker isn't real.";
            sentences[68] = "...Why are you wearing a poncho?";
            sentences[69] = "What's so special about the poncho?";
            sentences[70] = "The birds are happy.";
            sentences[71] = "I don't think I want to#live without a purpose...";
            sentences[72] = "There's no-one to look after me anymore.";
            sentences[73] = "I feel sad.";
            sentences[74] = "At least the animals are happy...";
            sentences[75] = "The world is coming back to life.";
            sentences[76] = "Is it good that the#old ones are gone? ...Perhaps.";
            sentences[77] = "Powercells give us... power.";
            sentences[78] = "Some say a robot king lives in the junkyard...";
            sentences[79] = "...";
            sentences[80] = "I don't know how long I have to exist.";
            sentences[81] = "Maybe I don't want to exist anymore.";
            sentences[82] = "The maker scares me.";
            sentences[83] = "Is this how the world is meant to be?";
            sentences[84] = "I miss the old days.";
            sentences[85] = "I feel so helpless... #all I can do is think,#but I cannot act.";
            sentences[86] = "I used to teach the children#before the calamity.#Now they're all gone.";
            sentences[87] = "All the children are dead.#I miss them...";
            sentences[88] = "I wonder what caused the calamity...";
            sentences[89] = "Why can't just one of#the Old Ones still be here?";
            sentences[90] = "Did the Old Ones know all#this would happen when I was made?";
            sentences[91] = "I am a teacher and a philosopher.#But there is no-one#left to teach.";
            sentences[92] = "I feel lonely.";
            sentences[93] = "I don't know if anything is real...";
            sentences[94] = "I wonder what lies in the Old Tower... #It has been sealed for centuries...";
            sentences[95] = "The calamity destroyed all#life on this planet.#Now the plants are growing again...";
            sentences[96] = "The world was so quiet#after the calamity.";
            sentences[97] = "It's not my fault the Old Ones gave me this hat.";
            sentences[98] = "You could fix the broken robots if you learned how.";
            sentences[99] = "I feel tired.";
            sentences[100] = "I wish I could sleep.";
            sentences[101] = "Am I still useful?";
            sentences[102] = "Sometimes my head gets foggy.";
            sentences[103] = "Sometimes I feel strange.";
            sentences[104] = "I like walking on the grass.";
            sentences[105] = "I wish I could take off this hat sometimes.";
            sentences[106] = "I love my hat.";
            sentences[107] = "Knowledge is power.";
            sentences[108] = "He that wills the end, wills the means.";
            sentences[109] = "Why are we all blue?";
            sentences[110] = "Ponchos are so cool!";
            sentences[111] = "I'm nothing but a speck in the universe";
            sentences[112] = "Does anything matter?";
            sentences[113] = "The world is fertile again.";
            sentences[114] = "Where are all the people?";
            sentences[115] = "I miss the sounds of the old ones.";
            sentences[116] = "ERROR SCRIPT ERROR";
            sentences[117] = "STRING MISSING";
            sentences[118] = "ERROR STRING BROKEN";
            sentences[119] = "There are bugs in my system that need fixing.";
            sentences[120] = "ERROR SPEECH MISSING";
            sentences[121] = "ERROR ROBOT FEELS SADNESS ERROR";
            sentences[122] = "ERROR";
            sentences[123] = "ERROR SILENCE IS GOLDEN ERROR";
            sentences[124] = "ERROR ERROR ERROR";
            sentences[125] = "42524f4b454e20535452494e47";
            sentences[126] = "544845204d414b455220495320494e2054484520544f574552";
            sentences[127] = "54484520524f424f545320464541522054484520544f574552";
            sentences[128] = "5245442049532054484520434f4c4f5552204f4620504f574552";
            sentences[129] = "54484520524f424f545320464541522054484520544f574552";
            sentences[130] = "4f4c44204f4e4553204d4144452043414c414d495459";
        }
        else if (!isTribe)
        {
            // Replaces the 131-slot array with a 3-slot one, so draws here use indices 0 to 2.
            // Because the previous line is excluded, each draw after the first picks one of the
            // other two lines with equal chance.
            sentences = new string[3];
            // "GLORY TO THE KING!" has 18 characters, so it is shown for 1.5 + 18 × 0.08, about
            // 2.94 seconds.
            sentences[0] = "GLORY TO THE KING!";
            sentences[1] = "GOOD DAY, FELLOW MINION OF# MY GLORIOUS MAJESTY!";
            sentences[2] = "ALL GLORY TO THE JUNKYARD KING!";
        }
        else
        {
            // Tribe role: a fresh 19-slot array, indices 0 to 18, filled completely below.
            sentences = new string[19];
            sentences[0] = "We are human! Do as we say, robot!";                               
            sentences[1] = "Why do I wear a mask? What mask?";                       
            sentences[2] = "Bah. Another robot, I see.";                       
            sentences[3] = "Your poncho is so cool!";                     
            sentences[4] = "We are the mannequin tribe!";                       
            sentences[5] = "Our chief rules from the top of the village.";
            sentences[6] = "You should see our chief up in the sky!";
            sentences[7] = "You're probably not old-one enough #to climb to the top...";
            sentences[8] = "What, I'm a robot? Nonsense!";
            sentences[9] = "Yes, I'm an old one! Humans can be metal!";
            sentences[10] = "I don't know what caused the calamity... #but it wasn't us!";
            sentences[11] = "ERROR #- ROBOT SUFFERS DELUSIONS OF GRANDEUR -#ERROR";
            sentences[12] = "The maker was one of us. #But I think he died in the calamity.";
            sentences[13] = "So what if I need powercells to function? #That doesn't make me a machine!";
            sentences[14] = "We don't need purpose, we are real people!";
            sentences[15] = "No-one has seen our chief for years... #He's too high up!";
            sentences[16] = "Obey my orders, machine!";
            sentences[17] = "When did I put on the mask? #I don't know what you mean. ";
            // Same text as index 4. setNextSentence compares text rather than index, so drawing 18
            // right after 4 counts as a repeat and is redrawn, and on an unrestricted draw that
            // line comes up with a 2 in 19 chance.
            sentences[18] = "We are the mannequin tribe!";
        }
        // Draws the first line so whatToSay and currentCharacterLength are valid before Update's
        // first active tick. It has to come after the branch above, because the non-Glib roles
        // swap in a new array that the draw must index.
        setNextSentence();
    }

    /// <summary>
    /// Same three-branch structure and index layout as the English method, with French text. In the
    /// Glib pool, entries 27, 32, 33 and 125 to 130 are character-for-character the same in every
    /// language, and the other slots hold each language's own text at the same positions.
    /// </summary>
    void initSentencesFrench()
    {
        // Glib role in French: it writes into the same 131-slot array and fills every index.
        if (isGlib)
        {
            sentences[0] = "Ne devrais-tu pas aussi porter un Sombrero ?";
            sentences[1] = "......";
            sentences[2] = "Votre serviteur est un désinvolte ; #un robot penseur.";
            sentences[3] = "Penser à l'existence est #une entreprise inutile...";
            sentences[4] = "219146 jours se sont écoulés #depuis la Grande Calamité.";
            sentences[5] = "C'est quoi, ce truc que tu portes ?";
            sentences[6] = "T'es un peu bizarre, toi...";
            sentences[7] = "Mmmh...";
            sentences[8] = "Peut-être... Mmmh.";
            sentences[9] = "Même si les Anciens ont disparu, #votre serviteur a toujours une utilité.";
            sentences[10] = "Il ne retiendra jamais un code corrompu. #On a toujours besoin de penseurs.";
            sentences[11] = "Les Anciens sont tous morts.";
            sentences[12] = "Les Anciens étaient autrefois les maîtres de ce monde.";
            sentences[13] = "Nous devenons corrompus... Bientôt, #la folie va s'emparer de nous tous.";
            sentences[14] = "Les batteries nous permettent de conserver notre énergie. #Elles sont très précieuses.";
            sentences[15] = "Le monde se remet doucement #de la Grande Calamité.";
            // "Suis-je en vie ?" has 16 characters, counting the space before the question mark,
            // so it is shown for 1.5 + 1.28, about 2.78 seconds.
            sentences[16] = "Suis-je en vie ?";
            sentences[17] = "Aucun appareil n'a gardé de souvenirs de la Grande Calamité...";
            sentences[18] = "Tu as quelque chose de différent, petit.";
            sentences[19] = "Est-ce que c'est un... poncho ? Mmmh...";
            sentences[20] = "Le Créateur... #Peut-être qu'il ne reviendra jamais.";
            sentences[21] = "Le Créateur nous a tous créés.";
            sentences[22] = "Sans utilité, nous ne pouvons exister...";
            sentences[23] = "Sans utilité, nous deviendrons fous.";
            sentences[24] = "D'après Old Data, un robot #va changer le monde.";
            sentences[25] = "Nous sommes tous confinés à un seul plan...";
            sentences[26] = "Je calcule, donc je suis. Je pense...";
            sentences[27] = "54 68 65 20 4d 61 6b 65 72 20 4c 69 76 65 73.";
            sentences[28] = "Certaines de nos données ont été codées en chiffres... #Je ne peux pas les déchiffrer...";
            sentences[29] = "Le rouge te va à merveille, mon cher.";
            sentences[30] = "Ton poncho est sûrement la seule chose qui te rend particulier. #Sûrement.";
            sentences[31] = "Un de mes compagnons s'est éteint hier. #Il n'avait que 896 ans...";
            sentences[32] = "59 6f 75 20 61 72 65 20 61 6c 6f 6e 65.";
            sentences[33] = "48 65 78 20 69 73 20 63 6f 6f 6c.";
            sentences[34] = "Il te faudra de la lumière #pour explorer les grottes...";
            sentences[35] = "Peut-être les Anciens n'ont-ils jamais existé...";
            sentences[36] = "Les Anciens sont des destructeurs de mondes.";
            sentences[37] = "Les Anciens te mangeront.";
            sentences[38] = "Le Créateur est le tout dernier des Anciens.";
            sentences[39] = "Ton poncho est absurde.";
            sentences[40] = "Les batteries nous permettent #de rester en vie.";
            sentences[41] = "La connaissance est le bien incarné. #L'ignorance est le mal incarné.";
            // Same age range as the other languages, 613 to 696; a roll of 1 gives "J'ai désormais
            // 613 ans.".
            sentences[42] = "J'ai désormais " + (612 + Random.Range(1, 85)) + " ans.";
            sentences[43] = "Comment peut-on prouver l'existence ?";
            sentences[44] = "Rien n'existe vraiment.";
            sentences[45] = "Tout ce que l'on voit n'est que le résultat d'une #destruction devenue création.";
            sentences[46] = "Les membres de la tribu des #Mannequins pensent être les Anciens.";
            sentences[47] = "Je ne me souviens pas de #l'apparence de mon maître...";
            sentences[48] = "Certains robots sont devenus #corrompus et très inquiets.";
            sentences[49] = "Quand vais-je mourir ?";
            sentences[50] = "Je ne veux pas me casser.";
            sentences[51] = "Tous les robots se cassent... #Le temps les a cassés.";
            sentences[52] = "Il y a tant de choses que je veux encore faire, #mais rien ne dure pour toujours...";
            sentences[53] = "Rien ne dure pour toujours.";
            sentences[54] = "Sans les Anciens, nombre d'entre #nous n'ont plus d'utilité.";
            sentences[55] = "Sans utilité, nous allons tous casser.";
            sentences[56] = "La philosophie a toujours sa place #dans ce monde, n'est-ce pas ?";
            sentences[57] = "Un arbre tombe dans les bois...";
            sentences[58] = "Tout est en ruines...";
            sentences[59] = "La terre reprend ses droits.";
            sentences[60] = "Au cours des derniers siècles, #tout est devenu rouille et ruine.";
            sentences[61] = "Seuls les arbres vivent encore.";
            sentences[62] = "Combien de temps me reste-t-il à exister ?";
            sentences[63] = "Je me le demande...";
            sentences[64] = "Je sens des insectes dans ma tête.";
            sentences[65] = "Les Anciens me manquent.";
            sentences[66] = "Tu pourrais casser des choses #si tu apprenais à frapper...";
            sentences[67] = "Le Créateur n'est pas réel.";
            sentences[68] = "Pourquoi portes-tu un poncho ?";
            sentences[69] = "Qu'est-ce que ce poncho a de si spécial ?";
            sentences[70] = "Les oiseaux sont heureux.";
            sentences[71] = "Je ne pense pas vouloir #vivre sans utilité...";
            sentences[72] = "Il n'y a plus personne #pour s'occuper de moi.";
            sentences[73] = "Je me sens triste.";
            sentences[74] = "Au moins, les animaux sont heureux...";
            sentences[75] = "Le monde reprend vie.";
            sentences[76] = "Est-ce une bonne chose que les #Anciens soient partis ? Peut-être.";
            sentences[77] = "Les batteries nous donnent... de l'énergie.";
            sentences[78] = "On raconte qu'un roi-robot vivrait dans la décharge...";
            sentences[79] = "...";
            sentences[80] = "Je ne sais pas combien de temps il me reste à exister.";
            sentences[81] = "Peut-être que je ne veux plus exister.";
            sentences[82] = "Le Créateur me fait peur.";
            sentences[83] = "Le monde est-il censé être comme ceci ?";
            sentences[84] = "Je regrette le passé.";
            sentences[85] = "Je me sens si impuissant... #Je ne peux que penser, #mais pas agir..";
            sentences[86] = "J'enseignais aux enfants avant la calamité. #Maintenant, ils ont tous disparu.";
            sentences[87] = "Tous les enfants sont morts. #Ils me manquent...";
            sentences[88] = "Je me demande ce qui a entraîné la Calamité ?";
            sentences[89] = "Pourquoi l'un des Anciens ne pourrait-il #pas encore être parmi nous ?";
            sentences[90] = "Les Anciens savaient-ils que tout #cela se produirait lorsque j'ai été créé ?";
            sentences[91] = "Je suis enseignant et philosophe. #Mais il n'y a plus personne à qui enseigner.";
            sentences[92] = "Je me sens seul.";
            sentences[93] = "Je ne sais pas si le réel existe...";
            sentences[94] = "Je me demande ce qui se trouve dans la Vieille Tour...? #Elle est scellée depuis des siècles...";
            sentences[95] = "La Calamité a détruit toute vie sur cette planète. #Et maintenant, les plantes repoussent...";
            sentences[96] = "Le monde était si calme après la Calamité.";
            sentences[97] = "Ce n'est pas de ma faute si #les Anciens m'ont donné ce chapeau.";
            sentences[98] = "Tu pourrais sûrement réparer les robots #cassés si tu apprenais à le faire.";
            sentences[99] = "Je déteste payer les portes à péage.";
            sentences[100] = "Je me sens fatigué.";
            sentences[101] = "J'aimerais pouvoir dormir.";
            sentences[102] = "Suis-je encore utile ?";
            sentences[103] = "Ma tête est parfois brumeuse.";
            sentences[104] = "J'aime marcher sur l'herbe.";
            sentences[105] = "J'aimerais pouvoir retirer ce chapeau, #de temps en temps.";
            sentences[106] = "J'adore mon chapeau.";
            sentences[107] = "Le savoir, c'est le pouvoir.";
            sentences[108] = "Qui veut la fin veut les moyens.";
            sentences[109] = "Pourquoi sommes-nous tous bleus ?";
            sentences[110] = "Les ponchos, c'est trop cool !";
            sentences[111] = "Je ne suis qu'un grain de poussière dans l'univers.";
            sentences[112] = "Est-ce que quelque chose importe ?";
            sentences[113] = "Le monde est à nouveau fertile.";
            sentences[114] = "Où sont-ils tous passés ?";
            sentences[115] = "Les bruits des Anciens me manquent.";
            sentences[116] = "ERREUR SCRIPT ERREUR";
            sentences[117] = "LIGNE MANQUANTE";
            sentences[118] = "ERREUR LIGNE CASSÉE";
            sentences[119] = "Il y a des bugs à réparer dans mon système.";
            sentences[120] = "ERREUR DISCOURS MANQUANT";
            sentences[121] = "EERREUR ROBOT SENT TRISTESSE ERREUR";
            sentences[122] = "ERREUR";
            sentences[123] = "ERREUR SILENCE EST OR ERREUR";
            sentences[124] = "ERREUR ERREUR ERREUR";
            sentences[125] = "42524f4b454e20535452494e47";
            sentences[126] = "544845204d414b455220495320494e2054484520544f574552";
            sentences[127] = "54484520524f424f545320464541522054484520544f574552";
            sentences[128] = "5245442049532054484520434f4c4f5552204f4620504f574552";
            sentences[129] = "54484520524f424f545320464541522054484520544f574552";
            sentences[130] = "4f4c44204f4e4553204d4144452043414c414d495459";
        }
        else if (!isTribe)
        {
            // King-minion pool in French: three slots, so a repeat is rejected about a third of
            // the time and triggers one more draw.
            sentences = new string[3];
            // "GLOIRE AU ROI !" has 15 characters, giving 1.5 + 1.2, about 2.7 seconds on screen.
            sentences[0] = "GLOIRE AU ROI !";
            sentences[1] = "BONJOUR, CHER SBIRE DE SA GLORIEUSE MAJESTÉ !";
            sentences[2] = "GLOIRE AU ROI DE LA DÉCHARGE !";
        }
        else
        {
            // Tribe pool in French. Several entries end with a trailing space, which adds 0.08
            // seconds to their duration like any other character.
            sentences = new string[19];
            sentences[0] = "Nous sommes humains ! Obéis à nos ordre, robot !";
            sentences[1] = "Pourquoi est-ce que je porte un masque ? Quel masque ?";
            sentences[2] = "Bah. Un autre robot, je vois. ";
            sentences[3] = "Ton poncho est vraiment cool ! ";
            sentences[4] = "Nous sommes la Tribu des Mannequins !";
            sentences[5] = "Notre chef nous dirige depuis le sommet du village. ";
            sentences[6] = "Tu devrais apercevoir notre chef, tout là-haut dans le ciel ! ";
            sentences[7] = "Tu n'es sûrement pas assez comme les Anciens pour monter jusqu'en haut...";
            sentences[8] = "Quoi, je suis un robot ? Balivernes ! ";
            sentences[9] = "Oui, je suis un Ancien ! Les humains peuvent être en métal ! ";
            sentences[10] = "Je ne sais pas ce qui a entraîné la Calamité... Mais ce n'était pas nous ! ";
            sentences[11] = "ERREUR #– ROBOT SOUFFRE DE FOLIE DES GRANDEURS –# ERREURR";
            sentences[12] = "Le Créateur était l'un d'entre nous. #Mais je crois qu'il est mort lors de la Calamité.";
            sentences[13] = "J'ai besoin de batteries pour fonctionner, et alors ? #Ça ne fait pas de moi une machine !";
            sentences[14] = "Nous n'avons pas besoin d'utilité, nous sommes de vraies personnes ! ";
            sentences[15] = "Cela fait des années que personne n'a vu notre chef... Il est trop haut ! !";
            sentences[16] = "Obéis à mes ordres, machine ! ";
            sentences[17] = "Quand ai-je mis mon masque ? #Je ne vois pas de quoi tu parles.  ";
            // Matches index 4 word for word, so the two count as one repeatable line in
            // setNextSentence's comparison.
            sentences[18] = "Nous sommes la Tribu des Mannequins !";
        }
       // First draw for the French pool, after the array for the chosen role is in place.
       setNextSentence();
    }
    /// <summary>
    /// Same structure and index layout as the other fill methods, with German text; only the
    /// strings differ, so durations follow each German string's own character count.
    /// </summary>
    void initSentencesGerman()
    {
        if (isGlib)
        {
            // Glib role in German: it fills indices 0 to 130 of the existing array.
            sentences[0] = "Solltest du nicht auch einen Sombrero tragen?";
            sentences[1] = "......";
            sentences[2] = "Man ist ein Eloquent – ein denkender Roboter.";
            sentences[3] = "Über seine Existenz nachzugrübeln ist ein nutzloses Unterfangen ...";
            sentences[4] = "Seit der Großen Katastrophe #sind 219146 Tage vergangen.";
            sentences[5] = "Was hast du da an?";
            sentences[6] = "Du bist ein seltsamer kleiner Kerl ...";
            sentences[7] = "Hmm...";
            sentences[8] = "Vielleicht ... hmm.";
            sentences[9] = "Auch wenn die Alten fort sind, #erfüllen wir noch einen Zweck.";
            sentences[10] = "Schadhafte Daten werden gelöscht. #Denker werden immer gebraucht.";
            sentences[11] = "Die Alten sind allesamt tot.";
            sentences[12] = "Die Alten herrschten einst über diese Welt.";
            sentences[13] = "Wir sind schadhaft geworden ... #bald versinken wir im Wahnsinn.";
            sentences[14] = "Energiezellen halten uns funktionsfähig. #Sie sind sehr wertvoll.";
            sentences[15] = "Die Welt erholt sich langsam von der #Großen Katastrophe.";
            // "Lebe ich?" has 9 characters, so it is shown for 1.5 + 0.72, about 2.22 seconds.
            sentences[16] = "Lebe ich?";
            sentences[17] = "Keine Entität erinnert sich #an die Große Katastrophe ...";
            sentences[18] = "Irgendwas ist anders an dir, #Kleiner.";
            sentences[19] = "Ist das ein ... Poncho? Hmm ...";
            sentences[20] = "Der Schöpfer ... vielleicht #kommt er nie zurück.";
            sentences[21] = "Der Schöpfer hat uns alle erbaut.";
            sentences[22] = "Ohne einen Zweck können #wir nicht existieren ...";
            sentences[23] = "Ohne einen Zweck werden wir wahnsinnig.";
            sentences[24] = "Alte Daten berichten von einem Roboter, #der die Welt verändern wird.";
            sentences[25] = "Niemand von uns kann die Ebene wechseln ...";
            sentences[26] = "Ich rechne, also bin ich. Glaube ich ...";
            sentences[27] = "54 68 65 20 4d 61 6b 65 72 20 4c 69 76 65 73.";
            sentences[28] = "Einige unserer Daten wurden numerisch codiert ... #Ich kann sie nicht lesen ...";
            sentences[29] = "Rot steht dir, werter Herr.";
            sentences[30] = "Dein Poncho ist vermutlich das Einzige, #was an dir besonders ist. Vermutlich.";
            sentences[31] = "Ein Freund von mir hat gestern alle Funktionen eingestellt. #Er war erst 896 ...";
            sentences[32] = "59 6f 75 20 61 72 65 20 61 6c 6f 6e 65.";
            sentences[33] = "48 65 78 20 69 73 20 63 6f 6f 6c.";
            sentences[34] = "Für eine Erkundung der Höhlen# benötigst du Licht ...";
            sentences[35] = "Vielleicht hat es die Alten nie gegeben ...";
            sentences[36] = "Die Alten waren die Zerstörer der Welten.";
            sentences[37] = "Die Alten werden dich verschlingen.";
            sentences[38] = "Der Schöpfer ist der letzte der Alten.";
            sentences[39] = "Dein Poncho ergibt keinen Sinn.";
            sentences[40] = "Energiezellen halten uns am Leben.";
            sentences[41] = "Wissen ist das einzig wahre Gut. #Unwissenheit ist das einzig wahre Böse.";
            // Computed once per fill, like the other languages: 612 plus 1 to 84, for example 612
            // + 84 = 696 at the top of the range.
            sentences[42] = "Ich bin jetzt " + (612 + Random.Range(1, 85)) + " Jahre alt.";
            sentences[43] = "Wie kann man Existenz beweisen?";
            sentences[44] = "Nichts existiert wirklich.";
            sentences[45] = "Alles, was du siehst, #ist aus Zerstörung geboren.";
            sentences[46] = "Die Mitglieder des Stammes der Schaufensterpuppen #glauben, sie seien die Alten.";
            sentences[47] = "Ich kann mich nicht erinnern, #wie mein Erbauer aussieht ...";
            sentences[48] = "SManche Roboter sind schadhaft #und total emo geworden.";
            sentences[49] = "Wann werde ich sterben?";
            sentences[50] = "Ich will nicht kaputtgehen.";
            sentences[51] = "Alle Roboter gehen kaputt ... #die Zeit hat sie kaputt gemacht.";
            sentences[52] = "Es gibt noch so viel, das ich tun will. #Aber nichts hält ewig ...";
            sentences[53] = "Nichts hält ewig.";
            sentences[54] = "Ohne die Alten haben viele #von uns keinen Zweck mehr.";
            sentences[55] = "Ohne einen Zweck gehen wir alle kaputt.";
            sentences[56] = "Die Philosophie hat noch Platz #in dieser Welt, oder?";
            sentences[57] = "Wenn im Wald ein Baum umfällt ...";
            sentences[58] = "Alles liegt in Ruinen ...";
            sentences[59] = "Die Erde erobert das Land zurück.";
            sentences[60] = "OÜber die letzten Jahrhunderte #ist alles verrostet und verfallen.";
            sentences[61] = "Nur die Bäume leben noch.";
            sentences[62] = "Wie lange muss ich existieren?";
            sentences[63] = "Ich frage mich ...";
            sentences[64] = "Ich spüre Insekten in meinem Kopf.";
            sentences[65] = "Ich vermisse die Alten.";
            sentences[66] = "Wenn du das Schmettern lernen würdest, #könntest du Dinge kaputt machen.";
            sentences[67] = "Manchmal muss man Upgrades finden, #um neue Höhen zu erreichen ...";
            sentences[68] = "Der Schöpfer ist nicht real.";
            sentences[69] = "Warum trägst du einen Poncho?";
            sentences[70] = "Was ist an dem Poncho so besonders?";
            sentences[71] = "Die Vögel sind glücklich.";
            sentences[72] = "Es gibt niemanden mehr, #der auf mich aufpasst.";
            sentences[73] = "Ich bin traurig.";
            sentences[74] = "Wenigstens die Tiere sind glücklich ...";
            sentences[75] = "Die Welt erwacht wieder zum Leben.";
            sentences[76] = "Ist es gut, dass die Alten #fort sind? Vielleicht.";
            sentences[77] = "Energiezellen geben uns ... Energie.";
            sentences[78] = "Es heißt, auf dem Schrottplatz #lebe ein Roboterkönig...";
            sentences[79] = "...";
            sentences[80] = "Ich weiß nicht, wie lange #ich existieren muss.";
            sentences[81] = "Vielleicht will ich nicht länger existieren.";
            sentences[82] = "Der Schöpfer macht mir Angst.";
            sentences[83] = "Soll die Welt so sein, wie sie ist?";
            sentences[84] = "Ich vermisse die gute alte Zeit.";
            sentences[85] = "Ich fühle mich so hilflos ... ich kann denken, #aber ich kann nicht handeln.";
            sentences[86] = "Vor der Katastrophe habe ich Kinder unterrichtet. Jetzt sind sie alle fort.";
            sentences[87] = "Alle Kinder sind tot. #Ich vermisse sie ...";
            sentences[88] = "Ich frage mich, #was die Katastrophe verursacht hat.";
            sentences[89] = "Warum kann nicht einer #der Alten noch hier sein?";
            sentences[90] = "Wussten die Alten, was geschehen würde, #als sie mich bauten?";
            sentences[91] = "Ich bin Lehrer und Philosoph. #Doch es gibt niemanden mehr, den ich unterrichten könnte.";
            sentences[92] = "Ich bin einsam.";
            sentences[93] = "Ich weiß nicht, ob irgendetwas real ist ...";
            sentences[94] = "Ich frage mich, was sich im Alten Turm befindet. #Er ist schon seit Jahrhunderten versiegelt ...";
            sentences[95] = "Die Katastrophe hat alles #Leben auf dem Planeten vernichtet. #Jetzt wachsen die Pflanzen wieder ...";
            sentences[96] = "Nach der Katastrophe war die Welt so still.";
            sentences[97] = "Ich kann nichts dafür, dass die Alten mir diesen Hut gegeben haben.";
            sentences[98] = "Du könntest kaputte Roboter reparieren, wenn du lernen würdest, wie es geht.";
            sentences[99] = "Ich hasse es, an Mauttüren zu bezahlen.";
            sentences[100] = "Ich wünschte, ich könnte schlafen.";
            sentences[101] = "Bin ich noch zu etwas nütze?";
            sentences[102] = "Manchmal bin ich im Kopf wie benebelt.";
            sentences[103] = "Manchmal fühle ich mich seltsam.";
            sentences[104] = "Ich mag es, über das Gras zu gehen.";
            sentences[105] = "Ich wünschte, ich könnte diesen Hut gelegentlich abnehmen.";
            sentences[106] = "Ich liebe meinen Hut.";
            sentences[107] = "Wissen ist Macht.";
            sentences[108] = "Wer den Zweck will, will auch die Mittel.";
            sentences[109] = "Warum sind wir alle blau?";
            sentences[110] = "Ponchos sind so cool!";
            sentences[111] = "Ich bin nur ein winziger Punkt im Universum.";
            sentences[112] = "Ist überhaupt etwas von Bedeutung?";
            sentences[113] = "Die Welt ist wieder fruchtbar.";
            sentences[114] = "Wo sind all die Menschen?";
            sentences[115] = "Ich vermisse die Geräusche der Alten.";
            sentences[116] = "FEHLER SKRIPTFEHLER";
            sentences[117] = "FEHLENDE ZEICHENFOLGE";
            sentences[118] = "FEHLER UNGÜLTIGE ZEICHENFOLGE";
            sentences[119] = "In meinem System sind Fehler aufgetreten. Sie müssen behoben werden.";
            sentences[120] = "FEHLER SPRACHE FEHLT";
            sentences[121] = "FEHLER ROBOTER IST TRAURIG FEHLER";
            sentences[122] = "FEHLER";
            sentences[123] = "FEHLER SCHWEIGEN IST GOLD FEHLER";
            sentences[124] = "FEHLER FEHLER FEHLER";
            sentences[125] = "42524f4b454e20535452494e47";
            sentences[126] = "544845204d414b455220495320494e2054484520544f574552";
            sentences[127] = "54484520524f424f545320464541522054484520544f574552";
            sentences[128] = "5245442049532054484520434f4c4f5552204f4620504f574552";
            sentences[129] = "54484520524f424f545320464541522054484520544f574552";
            sentences[130] = "4f4c44204f4e4553204d4144452043414c414d495459";
        }
        else if (!isTribe)
        {
            // Three-slot pool in German; indices 0 to 2 are the only valid draws from now on.
            sentences = new string[3];
            // "EHRE DEM KÖNIG!" has 15 characters, so about 2.7 seconds. Ö is a single character
            // here when stored precomposed.
            sentences[0] = "EHRE DEM KÖNIG!";
            sentences[1] = "GUTEN TAG, MITUNTERTAN SEINER GLORREICHEN MAJESTÄT!";
            sentences[2] = "ALLE EHRE DEM KÖNIG DES SCHROTTPLATZES!";
        }
        else
        {
            // Tribe pool in German, 19 slots; the trailing spaces on some entries lengthen their
            // display time by 0.08 seconds each.
            sentences = new string[19];
            sentences[0] = "Wir sind Menschen! Gehorche uns, Roboter!";
            sentences[1] = "Warum ich eine Maske trage? Welche Maske?";
            sentences[2] = "Pah. Mal wieder ein Roboter. ";
            sentences[3] = "Dein Poncho ist so cool!";
            sentences[4] = "Wir sind der Stamm der Schaufensterpuppen!";
            sentences[5] = "Unser Häuptling regiert das Dorf von oben.";
            sentences[6] = "Du solltest den Häuptling im Himmel besuchen!";
            sentences[7] = "Du bist den Alten sicher nicht ähnlich genug,# um nach oben zu klettern ...";
            sentences[8] = "Was, ich bin ein Roboter? Unsinn!";
            sentences[9] = "Ja, ich bin einer der Alten! Menschen können aus Metall sein! ";
            sentences[10] = "Ich weiß nicht, was die Katastrophe verursacht hat ... #aber wir waren es nicht!";
            sentences[11] = "FEHLER #– ROBOTER LEIDET AN GRÖSSENWAHN –# FEHLER";
            sentences[12] = "Der Schöpfer war einer von uns. #Aber ich glaube, er ist in der Katastrophe ums Leben gekommen.";
            sentences[13] = "Ich brauche Energiezellen zum Funktionieren. Na und? #Deshalb bin ich noch lange keine Maschine!";
            sentences[14] = "Wir brauchen keinen Zweck, wir sind Menschen!";
            sentences[15] = "Seit Jahren hat niemand den Häuptling gesehen ... #Er ist zu hoch oben! ";
            sentences[16] = "Befolge meine Befehle, Maschine!";
            sentences[17] = "Seit wann ich die Maske trage? #Ich weiß nicht, was du meinst. ";
            // Identical to index 4, so drawing it right after index 4 is treated as a repeat.
            sentences[18] = "Wir sind der Stamm der Schaufensterpuppen!";
        }
        // Draws the first German line once the role's array is final.
        setNextSentence();
    }
    /// <summary>
    /// Same structure and index layout as the other fill methods, with Italian text.
    /// </summary>
    void initSentencesItalian()
    {
        if (isGlib)
        {
            // Glib role in Italian: the 131 existing slots are filled in place.
            sentences[0] = "Non dovresti indossare anche tu un sombrero?";
            sentences[1] = "......";
            sentences[2] = "Qualcuno è un Glib, un robot pensante.";
            sentences[3] = "Ponderare l'esistenza è #una futile occupazione...";
            sentences[4] = "Sono passati 219.146 giorni #dalla Gran Calamità.";
            sentences[5] = "Cos'è quella roba che hai addosso?";
            sentences[6] = "Sei davvero un cosetto strano...";
            sentences[7] = "Mmm...";
            sentences[8] = "Forse... mmm.";
            sentences[9] = "Anche se gli Antichi se ne sono andati, #qualcuno può ancora avere uno scopo.";
            sentences[10] = "Qualcuno non ricorderà mai un codice corrotto. #C'è sempre bisogno di pensatori.";
            sentences[11] = "Gli Antichi sono tutti morti.";
            sentences[12] = "Gli Antichi un tempo governavano questo mondo.";
            sentences[13] = "Ci stiamo corrompendo... #tutto sarà follia, molto presto.";
            sentences[14] = "Le batterie ci mantengono attivi. #Sono molto preziose.";
            sentences[15] = "Il mondo si sta pian piano riprendendo #dalla Gran Calamità.";
            // "Sono vivo?" has 10 characters, so it is shown for 1.5 + 0.8, about 2.3 seconds.
            sentences[16] = "Sono vivo?";
            sentences[17] = "Nessuna entità ha conservato ricordi #della Gran Calamità...";
            sentences[18] = "C'è qualcosa di diverso in te, #piccoletto.";
            sentences[19] = "Ma quello è un... poncho? Mmm...";
            sentences[20] = "Il Creatore... #forse non ritornerà mai più.";
            sentences[21] = "Il Creatore ha creato tutti noi.";
            sentences[22] = "Senza uno scopo, non possiamo esistere...";
            sentences[23] = "Senza uno scopo, impazziremo.";
            sentences[24] = "I Vecchi dati ci parlano di un robot che cambierà il mondo.";
            sentences[25] = "Siamo tutti confinati in un unico piano...";
            sentences[26] = "Computo, quindi sono. Penso...";
            sentences[27] = "54 68 65 20 4d 61 6b 65 72 20 4c 69 76 65 73.";
            sentences[28] = "Alcuni dei nostri dati sono stati codificati in numero... #Non riesco a decifrarli...";
            sentences[29] = "Il rosso le dona, signore.";
            sentences[30] = "Il tuo poncho è probabilmente #l'unica cosa che ti rende speciale. #Probabilmente.";
            sentences[31] = "Un mio amico ieri si è spento. #Aveva solo 896 anni....";
            sentences[32] = "59 6f 75 20 61 72 65 20 61 6c 6f 6e 65.";
            sentences[33] = "48 65 78 20 69 73 20 63 6f 6f 6c.";
            sentences[34] = "Ti servirà della luce per #esplorare le grotte...";
            sentences[35] = "Forse gli Antichi non sono #neanche mai esistiti...";
            sentences[36] = "Gli Antichi sono distruttori di mondi.";
            sentences[37] = "Gli Antichi ti mangeranno.";
            sentences[38] = "Il Creatore è l'ultimo rimasto degli Antichi.";
            sentences[39] = "Il tuo poncho non ha senso.";
            sentences[40] = "Le batterie ci mantengono in vita.";
            sentences[41] = "La conoscenza è l'unico vero bene. #L'ignoranza è l'unico vero male.";
            // The age uses the same 1-to-84 roll, giving 613 to 696 and fixed for this instance
            // until the next fill.
            sentences[42] = "Ora ho " + (612 + Random.Range(1, 85)) + " anni.";
            sentences[43] = "Come si fa a provare l'esistenza?";
            sentences[44] = "Niente esiste veramente.";
            sentences[45] = "Tutto ciò che vedi è il risultato #di distruzione resa creazione.";
            sentences[46] = "Quelli della tribù dei Manichini #credono di essere gli Antichi.";
            sentences[47] = "Non ricordo l'aspetto #del mio padrone...";
            sentences[48] = "Alcuni robot si sono #corrotti e sono diventati molto ansiosi.";
            sentences[49] = "Quando morirò?";
            sentences[50] = "Non voglio rompermi.";
            sentences[51] = "Tutti i robot si stanno rompendo... #è il tempo che li rompe.";
            sentences[52] = "Ci sono ancora così tante cose che voglio fare, #ma nulla dura per sempre...";
            sentences[53] = "Nulla dura per sempre.";
            sentences[54] = "Senza gli Antichi, molti di #noi non hanno più uno scopo.";
            sentences[55] = "Senza scopo, ci romperemo tutti.";
            sentences[56] = "La filosofia ha ancora un posto# in questo mondo, non è vero?";
            sentences[57] = "Un albero cade nel bosco...";
            sentences[58] = "Tutto è in rovina...";
            sentences[59] = "La Terra si sta riprendendo ciò che è suo.";
            sentences[60] = "Durante gli ultimi secoli, tutto si è #arrugginito ed è andato in rovina.";
            sentences[61] = "Solo gli alberi sono ancora vivi.";
            sentences[62] = "Quanto tempo mi rimane da esistere?";
            sentences[63] = "Mi domando...";
            sentences[64] = "Sento degli insetti nella mia testa.";
            sentences[65] = "Mi mancano gli Antichi.";
            sentences[66] = "Potrei rompere le cose se imparassi a spaccare...";
            sentences[67] = "Il Creatore non è reale.";
            sentences[68] = "...Indossi un poncho?";
            sentences[69] = "Cos'ha di tanto speciale quel poncho?";
            sentences[70] = "Gli uccelli sono felici.";
            sentences[71] = "Non credo di voler vivere #senza uno scopo...";
            sentences[72] = "Non c'è più nessuno che #si prenda cura di me, ormai.";
            sentences[73] = "Mi sento triste.";
            sentences[74] = "Almeno gli animali sono felici...";
            sentences[75] = "Il mondo sta tornando a vivere.";
            sentences[76] = "È un bene che gli Antichi se ne siano andati? #...Forse.";
            sentences[77] = "Le batterie ci danno energia.";
            sentences[78] = "Alcuni dicono che un re robot vive nella discarica...";
            sentences[79] = "...";
            sentences[80] = "Non so quanto tempo mi rimane per esistere.";
            sentences[81] = "Forse non voglio più esistere.";
            sentences[82] = "Il Creatore mi fa paura.";
            sentences[83] = "È così che dovrebbe essere il mondo?";
            sentences[84] = "Mi mancano i vecchi tempi.";
            sentences[85] = "Mi sento così incapace... #riesco solo a pensare, #ma non riesco ad agire.";
            sentences[86] = "Prima della Calamità insegnavo ai bambini. #Ma ora sono tutti scomparsi.";
            sentences[87] = "Tutti i bambini sono morti. #Mi mancano...";
            sentences[88] = "Chissà cosa ha causato la Calamità.";
            sentences[89] = "Perché non è rimasto neanche #uno degli Antichi?";
            sentences[90] = "Gli Antichi sapevano che #tutto questo sarebbe successo, #quando mi hanno creato?";
            sentences[91] = "Sono un insegnante e un filosofo. #Ma non è rimasto nessuno #a cui insegnare.";
            sentences[92] = "Mi sento solo.";
            sentences[93] = "Non so se tutto questo sia reale...";
            sentences[94] = "Chissà cosa c'è nella vecchia torre. #È sigillata da secoli...";
            sentences[95] = "La Calamità ha #distrutto tutta la vita che c'era su questo pianeta. #Ora le piante ricominciano a crescere...";
            sentences[96] = "Il mondo era così silenzioso dopo la Calamità.";
            sentences[97] = "Non è colpa mia se gli Antichi #mi hanno dato questo cappello.";
            sentences[98] = "Potresti aggiustare i robot rotti, #se imparassi a farlo.";
            sentences[99] = "Mi sento stanco.";
            sentences[100] = "Vorrei poter dormire.";
            sentences[101] = "Sono ancora utile?";
            sentences[102] = "A volte la mia testa #è tutta annebbiata.";
            sentences[103] = "A volte mi sento strano.";
            // Same text as index 103. The repeat check compares text, so these two slots behave as
            // one line with a 2 in 131 chance, and neither can follow the other.
            sentences[104] = "A volte mi sento strano.";
            sentences[105] = "A volte vorrei potermi #togliere questo cappello.";
            sentences[106] = "Adoro il mio cappello.";
            sentences[107] = "La conoscenza è potere.";
            sentences[108] = "Colui che desidera la fine, desidera gli strumenti.";
            sentences[109] = "Perché siamo tutti blu?";
            sentences[110] = "I poncho sono davvero tostissimi!";
            sentences[111] = "Non sono altro che un #granello nell'universo.";
            sentences[112] = "C'è qualcosa che conti?";
            sentences[113] = "Questo mondo è di nuovo fertile.";
            sentences[114] = "Dove sono tutte le persone?";
            sentences[115] = "Mi mancano i rumori che facevano gli Antichi.";
            sentences[116] = "ERRORE DELLO SCRIPT ERRORE";
            sentences[117] = "STRINGA MANCANTE";
            sentences[118] = "ERRORE STRINGA CORROTTA";
            sentences[119] = "Nel mio sistema ci sono dei #bug che vanno corretti.";
            sentences[120] = "ERRORE DISCORSO MANCANTE";
            sentences[121] = "ERRORE ROBOT PROVA TRISTEZZA ERRORE";
            sentences[122] = "ERRORE";
            sentences[123] = "ERRORE IL SILENZIO È D'ORO ERRORE";
            sentences[124] = "ERRORE ERRORE ERRORE";
            sentences[125] = "42524f4b454e20535452494e47";
            sentences[126] = "544845204d414b455220495320494e2054484520544f574552";
            sentences[127] = "54484520524f424f545320464541522054484520544f574552";
            sentences[128] = "5245442049532054484520434f4c4f5552204f4620504f574552";
            sentences[129] = "54484520524f424f545320464541522054484520544f574552";
            sentences[130] = "4f4c44204f4e4553204d4144452043414c414d495459";
        }
        else if (!isTribe)
        {
            // Three-slot pool in Italian, replacing the 131-slot array.
            sentences = new string[3];
            // "LUNGA VITA AL RE!" has 17 characters, giving 1.5 + 1.36, about 2.86 seconds.
            sentences[0] = "LUNGA VITA AL RE!";
            sentences[1] = "BUONGIORNO, COMPAGNO SERVITORE DELLA MIA GLORIOSA MAESTÀ!";
            sentences[2] = "LUNGA VITA AL RE DELLA DISCARICA!";
        }
        else
        {
            // Tribe pool in Italian, 19 slots.
            sentences = new string[19];
            sentences[0] = "Siamo umani! Fa' come ti diciamo, robot!";
            sentences[1] = "Perché indosso una maschera? Che maschera?";
            sentences[2] = "Bah. Un altro robot, come vedo.";
            sentences[3] = "Il tuo poncho è fighissimo!";
            sentences[4] = "Noi siamo la tribù dei Manichini!";
            sentences[5] = "Il nostro capo governa dalla cima del villaggio.";
            sentences[6] = "Dovresti vedere il nostro capo in cielo!";
            sentences[7] = "Tu probabilmente non sei Antico abbastanza #per salire in cima...";
            sentences[8] = "Cosa, sarei un robot? Assurdo!";
            sentences[9] = "Sì, io sono un Antico! #Gli umani possono essere fatti di metallo!";
            sentences[10] = "Non so cosa abbia causato la Calamità... #ma non siamo stati noi!";
            sentences[11] = "ERRORE #- IL ROBOT SOFFRE DI MANIE DI GRANDEZZA -# ERRORE";
            sentences[12] = "Il Creatore era uno di noi. #Ma credo che sia morto durante la Calamità.";
            sentences[13] = "E allora, anche se mi servono le batterie per funzionare? #Questo non fa di me una macchina!";
            sentences[14] = "Noi non abbiamo bisogno di uno scopo, #noi siamo gente vera! ";
            sentences[15] = "Nessuno vede il nostro capo da anni... #sta troppo in alto!";
            sentences[16] = "Obbedisci ai miei ordini, macchina!";
            sentences[17] = "Quando mi sono messo la maschera? #Non so cosa vuoi dire. ";
            // Duplicates index 4, so this line is twice as likely as the others on a fresh draw.
            sentences[18] = "Noi siamo la tribù dei Manichini!";
        }
        // First draw for the Italian pool.
        setNextSentence();
    }

    /// <summary>
    /// Same structure and index layout as the other fill methods, with Spanish text.
    /// </summary>
    void initSentencesSpanish()
    {
        // Glib role in Spanish: every index 0 to 130 of the existing array is written.
        if (isGlib)
        {
            sentences[0] = "¿No deberías llevar un sombrero también?";
            sentences[1] = "......";
            sentences[2] = "Soy un Glub, un robot pensante.";
            sentences[3] = "Reflexionar sobre la #existencia es un esfuerzo inútil...";
            sentences[4] = "Han pasado 219 146 días desde la Gran Calamidad.";
            sentences[5] = "¿Qué es esa cosa que llevas?";
            sentences[6] = "Eres una cosita un poco extraña...";
            sentences[7] = "Mmm...";
            sentences[8] = "Tal vez... Mmm.";
            sentences[9] = "Aunque los Antiguos han desaparecido, #uno aún tiene un propósito.";
            sentences[10] = "Uno nunca retendrá código dañado. #Los pensadores siempre son necesarios.";
            sentences[11] = "Los Antiguos están todos muertos.";
            sentences[12] = "Los Antiguos antaño gobernaron este mundo.";
            sentences[13] = "Nos estamos corrompiendo... #La locura lo devorará todo, pronto.";
            sentences[14] = "Las baterías nos mantienen activos. #Son muy valiosas.";
            sentences[15] = "El mundo se está recuperando lentamente de #la Gran Calamidad.";
            // "¿Estoy vivo?" has 12 characters, since the opening ¿ counts too, so it is shown for
            // 1.5 + 0.96, about 2.46 seconds.
            sentences[16] = "¿Estoy vivo?";
            sentences[17] = "Ninguna entidad tiene recuerdos #de la Gran Calamidad...";
            sentences[18] = "Hay algo diferente en ti, #pequeño.";
            sentences[19] = "¿Eso es un... poncho? #Mmm...";
            sentences[20] = "El Creador... #Tal vez no vuelva nunca.";
            sentences[21] = "El Creador nos creó a todos nosotros.";
            sentences[22] = "Sin propósito, no podemos existir...";
            sentences[23] = "Sin propósito, nos volveremos locos.";
            sentences[24] = "OLos Antiguos Datos hablan de un #robot que cambiará el mundo.";
            sentences[25] = "Estamos todos limitados a un solo plano...";
            sentences[26] = "Computo, luego existo. Creo que...";
            sentences[27] = "54 68 65 20 4d 61 6b 65 72 20 4c 69 76 65 73.";
            sentences[28] = "Algunos de nuestros datos se han codificado en números... #No puedo descifrarlo...";
            sentences[29] = "El rojo le queda bien, señor.";
            sentences[30] = "Tu poncho es probablemente la única #cosa que te hace especial. #Probablemente.";
            sentences[31] = "Ayer un compañero se apagó. #Tenía solo 896...";
            sentences[32] = "59 6f 75 20 61 72 65 20 61 6c 6f 6e 65.";
            sentences[33] = "48 65 78 20 69 73 20 63 6f 6f 6c.";
            sentences[34] = "Necesitarás luz para explorar #las cuevas...";
            sentences[35] = "Igual los Antiguos no existieron nunca...";
            sentences[36] = "Los Antiguos son los destructores de mundos.";
            sentences[37] = "Los Antiguos te engullirán.";
            sentences[38] = "El Creador es el último de los Antiguos.";
            sentences[39] = "Tu poncho no tiene sentido.";
            sentences[40] = "Las baterías nos mantienen con vida.";
            sentences[41] = "El conocimiento es el verdadero bien. #La ignorancia es el verdadero mal.";
            // Same age roll as the other languages: 613 to 696, chosen once per fill.
            sentences[42] = "Ahora tengo " + (612 + Random.Range(1, 85)) + " años.";
            sentences[43] = "¿Cómo se puede demostrar la existencia?";
            sentences[44] = "Nada existe realmente.";
            sentences[45] = "Todo lo que ves es el resultado de #la destrucción hecha creación.";
            sentences[46] = "La tribu maniquí cree que #son los Antiguos.";
            sentences[47] = "No recuerdo cómo #era mi maestro...";
            sentences[48] = "Algunos robots han quedado #dañados y superangustiados.";
            sentences[49] = "¿Cuándo voy a morir?";
            sentences[50] = "No quiero estropearme.";
            sentences[51] = "Todos los robots se están estropeando... #El tiempo los ha deteriorado.";
            sentences[52] = "Hay tantas cosas que aún quiero hacer, #pero nada dura eternamente...";
            sentences[53] = "Nada dura eternamente.";
            sentences[54] = "Sin los Antiguos, muchos de #nosotros ya no tenemos ningún propósito.";
            sentences[55] = "Sin propósito, todos nos estropearemos.";
            sentences[56] = "La filosofía aún tiene un lugar #reservado en este mundo, ¿no??";
            sentences[57] = "Un árbol cae en el bosque...";
            sentences[58] = "Todo está en ruinas...";
            sentences[59] = "La Tierra está recuperando terreno.";
            sentences[60] = "En los últimos siglos, todo #se ha convertido en óxido y ruinas.";
            sentences[61] = "Solo los árboles siguen vivos.";
            sentences[62] = "¿Cuánto tiempo tengo que existir?";
            sentences[63] = "Me pregunto...";
            sentences[64] = "Puedo sentir insectos en la cabeza.";
            sentences[65] = "Echo de menos a los Antiguos.";
            sentences[66] = "Podrías romper cosas si aprendieras a aplastar...";
            sentences[67] = "El Creador no es real...";
            sentences[68] = "¿Por qué llevas un poncho?";
            sentences[69] = "¿Qué tiene de especial el poncho?";
            sentences[70] = "Los pájaros son felices.";
            sentences[71] = "Creo que no quiero #vivir sin un propósito...";
            sentences[72] = "Ya no queda nadie para cuidar de mí.";
            sentences[73] = "Estoy triste.";
            sentences[74] = "Al menos los animales son felices...";
            sentences[75] = "El mundo está volviendo a la vida.";
            sentences[76] = "¿Es bueno que los Antiguos ya no estén? #Tal vez.";
            sentences[77] = "Las baterías nos dan... energía.";
            sentences[78] = "Algunos dicen que en el #desguace vive un rey robot...";
            sentences[79] = "...";
            sentences[80] = "No sé cuánto tiempo tengo que existir.";
            sentences[81] = "Igual no quiero existir más.";
            sentences[82] = "El Creador me da miedo.";
            sentences[83] = "¿Es así como debería ser el mundo?";
            sentences[84] = "Echo de menos los viejos tiempos.";
            sentences[85] = "Me siento tan impotente... #Solo puedo pensar, #no puedo actuar.";
            sentences[86] = "Yo solía enseñar a los niños #antes de la Calamidad. #Ahora han desaparecido todos.";
            sentences[87] = "Todos los niños están muertos. #Los echo de menos...";
            sentences[88] = "¿Qué causaría la Calamidad?";
            sentences[89] = "¿No podría quedar al menos #uno de los Antiguos?";
            sentences[90] = "¿Los Antiguos sabían que ocurriría #todo esto cuando me crearon?";
            sentences[91] = "Soy profesor y filósofo. #Pero no queda nadie a quien enseñar.";
            sentences[92] = "Me siento solo.";
            sentences[93] = "No sé si hay algo real...";
            sentences[94] = "¿Qué albergará la Torre Antigua? #Lleva siglos cerrada...";
            sentences[95] = "La Calamidad destruyó toda #la vida en este planeta. #Ahora las plantas están creciendo de nuevo...";
            sentences[96] = "El mundo era tan tranquilo #después de la Calamidad.";
            sentences[97] = "No tengo la culpa de que los #Antiguos me dieran este sombrero.";
            sentences[98] = "Podrías arreglar los robots #estropeados si aprendieras a hacerlo.";
            sentences[99] = "Estoy cansado.";
            sentences[100] = "Ojalá pudiera dormir.";
            sentences[101] = "¿Sigo siendo útil?";
            sentences[102] = "A veces se me nubla la cabeza.";
            sentences[103] = "A veces me siento extraño.";
            sentences[104] = "Me gusta caminar por la hierba.";
            sentences[105] = "A veces me gustaría poder #quitarme este sombrero.";
            sentences[106] = "Me encanta mi sombrero.";
            sentences[107] = "El conocimiento es poder.";
            sentences[108] = "El que desea el fin, desea los medios.";
            sentences[109] = "¿Por qué estamos todos tristes?";
            sentences[110] = "¡Los ponchos molan tanto!";
            sentences[111] = "No soy más que una mota en el universo.";
            sentences[112] = "¿Acaso importa algo?";
            sentences[113] = "El mundo vuelve a ser fértil.";
            sentences[114] = "¿Dónde está todo el mundo?";
            sentences[115] = "Echo de menos los sonidos #de los Antiguos.";
            sentences[116] = "ERROR DE GUIÓN ERROR";
            sentences[117] = "FALTA UNA CADENA";
            sentences[118] = "EERROR CADENA ROTA";
            sentences[119] = "Hay errores en mi sistema #que hay que arreglar.";
            sentences[120] = "ERROR FALTA DIÁLOGO";
            sentences[121] = "ERROR EL ROBOT SIENTE TRISTEZA ERROR";
            sentences[122] = "ERROR";
            sentences[123] = "ERROR EL SILENCIO ES ORO ERROR";
            sentences[124] = "ERROR ERROR ERROR";
            sentences[125] = "42524f4b454e20535452494e47";
            sentences[126] = "544845204d414b455220495320494e2054484520544f574552";
            sentences[127] = "54484520524f424f545320464541522054484520544f574552";
            sentences[128] = "5245442049532054484520434f4c4f5552204f4620504f574552";
            sentences[129] = "54484520524f424f545320464541522054484520544f574552";
            sentences[130] = "4f4c44204f4e4553204d4144452043414c414d495459";
        }
        else if (!isTribe)
        {
            // Three-slot pool in Spanish.
            sentences = new string[3];
            // "¡GLORIA AL REY!" has 15 characters including the opening ¡, so about 2.7 seconds.
            sentences[0] = "¡GLORIA AL REY!";
            sentences[1] = "¡BUENOS DÍAS, COMPAÑERO SECUAZ DE MI GLORIOSA MAJESTAD!";
            sentences[2] = "¡TODA LA GLORIA AL REY DEL DESGUACE!";
        }
        else
        {
            // Tribe pool in Spanish, 19 slots, with trailing spaces on some entries counting
            // toward their duration.
            sentences = new string[19];
            sentences[0] = "¡Somos humanos! ¡Haz lo que digamos, robot!";
            sentences[1] = "¿Por qué llevo una máscara? ¿Qué máscara?";
            sentences[2] = "Bah. Otro robot, ya veo.";
            sentences[3] = "¡Cómo mola tu poncho!";
            sentences[4] = "¡Somos la tribu maniquí!";
            sentences[5] = "Nuestro líder gobierna desde lo alto de la aldea.";
            sentences[6] = "¡Deberías ver a nuestro líder en el cielo!";
            sentences[7] = "Probablemente no seas lo suficientemente antiguo #como para subir a la cima...";
            sentences[8] = "¿Qué, que soy un robot? ¡Chorradas!";
            sentences[9] = "¡Sí, soy un Anciano! #¡Lo humano puede ser de metal";
            sentences[10] = "No sé qué causó la Calamidad, #¡pero no fuimos nosotros! ";
            sentences[11] = "ERROR #- ROBOT SUFRE DELIRIOS DE GRANDEZA -# ERROR";
            sentences[12] = "El Creador era uno de los nuestros. #Pero creo que murió en la Calamidad.";
            sentences[13] = "¿Y si necesito baterías para funcionar? #¡Eso no me convierte en una máquina!";
            sentences[14] = "No necesitamos un propósito, #¡somos gente de verdad! ";
            sentences[15] = "Nadie ha visto a nuestro líder desde hace años... #¡Está muy arriba! ";
            sentences[16] = "¡Obedece mis órdenes, máquina!";
            sentences[17] = "¿Cuándo me puse la máscara? No sé lo que quieres decir. ";
            // Same text as index 4, so it is rejected as a repeat right after that index.
            sentences[18] = "¡Somos la tribu maniquí!";
        }
        // First draw for the Spanish pool.
        setNextSentence();
    }
    /// <summary>
    /// Same structure and index layout as the other fill methods, with Dutch text.
    /// </summary>
    void initSentencesDutch()
    {
        // Glib role in Dutch: it fills the existing 131 slots.
        if (isGlib)
        {
            sentences[0] = "Zou jij niet ook een sombrero moeten dragen?";
            sentences[1] = "......";
            sentences[2] = "Een is een glib; een denkende robot.";
            sentences[3] = "Denken over het bestaan is# een nutteloze onderneming...";
            sentences[4] = "Het is al 219146 dagen #sinds de Grote Ramp.";
            sentences[5] = "Wat draag je nou eigenlijk?";
            sentences[6] = "Je bent een vreemd klein ding...";
            sentences[7] = "Hmm...";
            sentences[8] = "Misschien... hmm.";
            sentences[9] = "Hoewel De Ouden zijn verdwenen, #heeft er eentje nog steeds een doel.";
            sentences[10] = "Eentje zal nooit een corrupte code krijgen. #Er zijn altijd knutselaars nodig.";
            sentences[11] = "De Ouden zijn allemaal dood.";
            sentences[12] = "De Ouden waren ooit de baas over deze wereld.";
            sentences[13] = "We worden besmet... binnenkort #verandert alles in een gekkenhuis.";
            sentences[14] = "Batterijden houden ons stroom op peil. #Ze zijn erg waardevol.";
            sentences[15] = "De wereld herstelt zich langzaam maar #zeker van de Grote Ramp.";
            // "Leef ik nog?" has 12 characters, so it is shown for 1.5 + 0.96, about 2.46 seconds.
            sentences[16] = "Leef ik nog?";
            sentences[17] = "Geen enkele entiteit kan zich iets #over de Grote Ramp herinneren...";
            sentences[18] = "Er is iets anders aan jou, kleintje.";
            sentences[19] = "Is dat een... poncho? Hmm...";
            sentences[20] = "De Maker... misschien komt #hij wel nooit meer terug.";
            sentences[21] = "De Maker heeft ons allemaal gemaakt.";
            sentences[22] = "Zonder doel, kunnen we niet bestaan...";
            sentences[23] = "Zonder doel worden we knettergek.";
            sentences[24] = "Oude gegevens vertellen over een #robot die de wereld zal veranderen.";
            sentences[25] = "We zijn allemaal aangewezen op# een klein vliegtuigje.....";
            sentences[26] = "Ik computer, dus ik besta. Ik denk...";
            sentences[27] = "54 68 65 20 4d 61 6b 65 72 20 4c 69 76 65 73.";
            sentences[28] = "Sommige gegevens zijn gecodeerd met cijfers... #Ik kom er geen wijs uit...";
            sentences[29] = "Rood staat u goed, meneer.";
            sentences[30] = "Jouw poncho is waarschijnlijk het #enige dat je zo speciaal maakt. #Waarschijnlijk.";
            sentences[31] = "Een vriend van mij is er gisteren voorgoed mee opgehouden.# Hij was maar 896...";
            sentences[32] = "59 6f 75 20 61 72 65 20 61 6c 6f 6e 65.";
            sentences[33] = "48 65 78 20 69 73 20 63 6f 6f 6c.";
            sentences[34] = "Je hebt licht nodig om de #grotten te verkennen...";
            sentences[35] = "Misschien hebben De #Ouden wel nooit bestaan...";
            sentences[36] = "De Ouden hebben werelden vernietigd.";
            sentences[37] = "De Ouden zullen je opslokken.";
            sentences[38] = "De Maker is de laatste van De Ouden.";
            sentences[39] = "Jouw poncho slaat nergens op.";
            sentences[40] = "Batterijen houden ons in leven.";
            sentences[41] = "Kennis is het enige echte goede. #Onwetendheid is het enige echte kwaad.";
            // Built once per fill from a 1-to-84 roll; a roll of 50 gives "Ik ben nu 662 jaar
            // oud.".
            sentences[42] = "Ik ben nu " + (612 + Random.Range(1, 85)) + " jaar oud.";
            sentences[43] = "Hoe bewijs je het bestaan?";
            sentences[44] = "Niets bestaat er echt.";
            sentences[45] = "Alles wat je ziet is een resultaat van #vernietiging dat tot creatie heeft geleid.";
            sentences[46] = "De mannequinstam denkt dat #zij De Ouden zijn.";
            sentences[47] = "Ik weet niet eens meer hoe #mijn meester eruit zag...";
            sentences[48] = "Sommige robots zijn beschadigd #geraakt en ontzettend angstig.";
            sentences[49] = "Wanneer zal ik sterven?";
            sentences[50] = "Ik wil niet breken.";
            sentences[51] = "Alle robots breken... #de tijd heeft ze gebroken.";
            sentences[52] = "Er is zo veel dat ik nog wil doen, #maar niets is voor eeuwig...";
            sentences[53] = "Niets is voor eeuwig.";
            sentences[54] = "Zonder De Ouden hebben #velen van ons geen doel meer.";
            sentences[55] = "Zonder doel zullen we allemaal breken.";
            sentences[56] = "Filosofie heeft nog steeds #bestaansrecht op deze wereld, of niet?";
            sentences[57] = "Een boom valt in de bassen...";
            sentences[58] = "Alles ligt in puin...";
            sentences[59] = "De aarde neemt het land terug.";
            sentences[60] = "In de afgelopen eeuwen is #alles in roest en ruïnes veranderd.";
            sentences[61] = "Alleen de bomen leven nog.";
            sentences[62] = "Hoe lang moet ik nog bestaan?";
            sentences[63] = "Ik vraag het me af...";
            sentences[64] = "Ik voel insecten in mijn hoofd.";
            sentences[65] = "Ik mis De Ouden.";
            sentences[66] = "Je zou dingen kunnen breken als je leert smashen...";
            sentences[67] = "De Maker bestaat niet.";
            sentences[68] = "Waarom draag je een poncho?";
            sentences[69] = "Wat is er zo speciaal aan de poncho?";
            sentences[70] = "De vogels zijn blij.";
            sentences[71] = "Ik denk niet dat ik zonder doel #zou willen leven...";
            sentences[72] = "Er is niemand die nog op mij let.";
            sentences[73] = "Ik voel me verdrietig.";
            sentences[74] = "Gelukkig zijn de dieren nog blij...";
            sentences[75] = "De wereld komt terug tot leven.";
            sentences[76] = "Is het goed dat De Ouden zijn verdwenen? #Misschien.";
            sentences[77] = "Batterijen geven ons... energie.";
            sentences[78] = "Sommige zeggen dat er een robotkoning #op de schroothoop woont...";
            sentences[79] = "...";
            sentences[80] = "Ik weet niet hoe lang ik moet bestaan.";
            sentences[81] = "Misschien wil ik wel helemaal #niet meer bestaan.";
            sentences[82] = "De Maker jaagt mij angst aan.";
            sentences[83] = "Is dit hoe de wereld hoort te zijn?";
            sentences[84] = "Ik mis hoe het vroeger was.";
            sentences[85] = "Ik voel me zo hulpeloos... #ik kan alleen maar denken, #niet handelen.";
            sentences[86] = "Voor de ramp gebeurde gaf ik kinderen les. #Nu zijn ze allemaal verdwenen.";
            sentences[87] = "Alle kinderen zijn dood. #Ik mis ze...";
            sentences[88] = "Wat zou de ramp veroorzaakt hebben?";
            sentences[89] = "Waarom kan er niet eentje van #De Oude zijn overgebleven?";
            sentences[90] = "Wisten De Ouden  dat dit allemaal #zou gebeuren toen ik werd gemaakt?";
            sentences[91] = "Ik ben leraar en filosoof. #Maar er is niemand meer om te onderwijzen.";
            sentences[92] = "Ik voel me eenzaam.";
            sentences[93] = "Ik weet niet wat echt is of niet...";
            sentences[94] = "Wat zou er in de Oude Toren zijn? #Hij is al eeuwen afgesloten...";
            sentences[95] = "De ramp heeft al het leven op deze planeet vernietigt.# Nu beginnen de planten weer te groeien...";
            sentences[96] = "De wereld was zo stil na de ramp.";
            sentences[97] = "Ik kan er niets aan doen dat De Ouden me deze hoed hebben gegeven.";
            sentences[98] = "Je zou kapotte robots kunnen repareren als je wist hoe.";
            sentences[99] = "Ik ben moe.";
            sentences[100] = "Ik wou dat ik kon slapen.";
            sentences[101] = "Ben ik nog steeds nuttig?";
            sentences[102] = "Soms is het een beetje mistig in mijn hoofd.";
            sentences[103] = "Soms voel ik me heel raar.";
            sentences[104] = "Ik vind het heerlijk om op het gras te lopen.";
            sentences[105] = "Ik wou dat ik deze hoed #af en toe af kon zetten.";
            sentences[106] = "Ik ben dol op mijn hoed";
            sentences[107] = "Kennis is macht.";
            sentences[108] = "Hij die het einde wil, heeft de middelen.";
            sentences[109] = "Waarom zijn we allemaal blauw?";
            sentences[110] = "Poncho's zijn zo cool!";
            sentences[111] = "Ik ben maar een stipje in het universum.";
            sentences[112] = "Doet iets er toe?";
            sentences[113] = "De wereld is weer vruchtbaar.";
            sentences[114] = "Waar zijn alle mensen?";
            sentences[115] = "Ik mis het geluid van De Ouden.";
            sentences[116] = "FOUT SCRIPT FOUT";
            sentences[117] = "ONTBREKENDE STRING";
            sentences[118] = "FOUT KAPOTTE STRING";
            sentences[119] = "Er zijn bugs in mijn systeem die gerepareerd moeten worden.";
            sentences[120] = "FOUT SPRAAK ONTBREEKT";
            sentences[121] = "FOUT ROBOT VOELT VERDRIET FOUT";
            sentences[122] = "FOUT";
            sentences[123] = "FOUT ZWIJGEN IS GOUD FOUT";
            sentences[124] = "FOUT FOUT FOUT";
            sentences[125] = "42524f4b454e20535452494e47";
            sentences[126] = "544845204d414b455220495320494e2054484520544f574552";
            sentences[127] = "54484520524f424f545320464541522054484520544f574552";
            sentences[128] = "5245442049532054484520434f4c4f5552204f4620504f574552";
            sentences[129] = "54484520524f424f545320464541522054484520544f574552";
            sentences[130] = "4f4c44204f4e4553204d4144452043414c414d495459";
        }
        else if (!isTribe)
        {
            // Three-slot pool in Dutch.
            sentences = new string[3];
            // "LEVE DE KONING!" has 15 characters, giving about 2.7 seconds.
            sentences[0] = "LEVE DE KONING!";
            sentences[1] = "GEGROET MEDEHULPJES VAN MIJN GLORIEUZE MAJESTEIT!";
            sentences[2] = "ALLE LOF VOOR DE SCHROOTHOOPKONING!";
        }
        else
        {
            // Tribe pool in Dutch, 19 slots.
            sentences = new string[19];
            sentences[0] = "Wij zijn mensen! Doe wat wij zeggen, robot!";
            sentences[1] = "Waarom draag ik een masker? Welk masker?";
            sentences[2] = "Bah. Nog zo'n robot...";
            sentences[3] = "Je poncho is zo cool!";
            sentences[4] = "Wij zijn de mannequinstam!";
            sentences[5] = "Ons opperhoofd regeert vanaf het #hoogste punt van het dorp.";
            sentences[6] = "Je zou ons opperhoofd in de #lucht moeten kunnen zien!";
            sentences[7] = "Je bent waarschijnlijk niet #oud genoeg om naar de top te klimmen...";
            sentences[8] = "Wat, ben ik een robot? Welnee!";
            sentences[9] = "Ja, ik ben een Oude! #Mensen kunnen van metaal zijn!";
            sentences[10] = "Ik weet niet wie of wat de ramp veroorzaakt heeft... #maar wij waren het niet!";
            sentences[11] = "FOUT #– ROBOT LIJDT AAN GROOTHEIDSWAANZIN –# FOUT";
            sentences[12] = "De Maker was een van ons. #Maar ik denk dat hij bij de ramp is omgekomen.";
            sentences[13] = "Wat maakt het uit dat ik batterijen nodig heb om te functioneren? #Dat maakt me nog geen machine!";
            sentences[14] = "Wij hebben geen doel nodig, wij zijn echte mensen!";
            sentences[15] = "Ons opperhoofd is al jaren niet gezien... #hij zit veel te hoog!";
            sentences[16] = "Gehoorzaam mijn bevelen, machine!";
            sentences[17] = "Wanneer heb ik dat masker opgedaan? #Ik weet niet waar je het over hebt.";
            // Matches index 4, so the pair counts as a single line for the repeat check.
            sentences[18] = "Wij zijn de mannequinstam!";
        }
        // First draw for the Dutch pool.
        setNextSentence();
    }
    /// <summary>
    /// Same structure and index layout as the other fill methods, with Portuguese text;
    /// GUIManager's PORTUGEUSE value routes here.
    /// </summary>
    void initSentencesPortugeuse()
    {
        // Glib role in Portuguese: the existing 131-slot array is filled in place.
        if (isGlib)
        {
            sentences[0] = "Você não deveria estar usando um Sombreiro também?";
            sentences[1] = "......";
            sentences[2] = "É um loquaz, um robô pensante.";
            sentences[3] = "Refletir sobre a existência #é um esforço inútil...";
            sentences[4] = "Já se foram 219146 dias #desde a Grande Calamidade.";
            sentences[5] = "O que é isso que você está usando?";
            sentences[6] = "Você é um pequenino estranho...";
            sentences[7] = "Hmm...";
            sentences[8] = "Talvez... hmm.";
            sentences[9] = "Embora os Antigos tenham desaparecido, #ainda há propósito.";
            sentences[10] = "Nunca será possível reter o código corrompido. #Pensadores são sempre necessários.";
            sentences[11] = "Os Antigos estão todos mortos.";
            sentences[12] = "Os Antigos já comandaram esse mundo.";
            sentences[13] = "Estamos nos tornando corrompidos... #tudo se tornará loucura em breve.";
            sentences[14] = "As células de força nos mantêm energizados. #São muito valiosas.";
            sentences[15] = "O mundo está lentamente se recuperando #da Grande Calamidade.";
            // "Estou vivo?" has 11 characters, so it is shown for 1.5 + 0.88, about 2.38 seconds.
            sentences[16] = "Estou vivo?";
            sentences[17] = "Nenhuma entidade reteve memória #da Grande Calamidade...";
            sentences[18] = "Há algo de diferente em você, pequenino.";
            sentences[19] = "Isso é um... poncho? Hmm...";
            sentences[20] = "O Criador... #talvez ele nunca volte.";
            sentences[21] = "O Criador criou #a todos nós.";
            sentences[22] = "Sem propósito não podemos existir...";
            sentences[23] = "Sem propósito enlouqueceremos.";
            sentences[24] = "Os Velhos Dados nos falam de #um robô que mudará o mundo.";
            sentences[25] = "Estamos todos confinados a um plano único...";
            sentences[26] = "Computo, logo existo. Eu acho...";
            sentences[27] = "54 68 65 20 4d 61 6b 65 72 20 4c 69 76 65 73.";
            sentences[28] = "Alguns de nossos dados foram codificados em números... #Não consigo decifrar isso...";
            sentences[29] = "O vermelho lhe cai bem, senhor.";
            sentences[30] = "Seu poncho é provavelmente a única #coisa que torna você especial. Provavelmente.";
            sentences[31] = "Um companheiro meu se desligou ontem. Ele só tinha 896 anos...";
            sentences[32] = "59 6f 75 20 61 72 65 20 61 6c 6f 6e 65.";
            sentences[33] = "48 65 78 20 69 73 20 63 6f 6f 6c.";
            sentences[34] = "Você vai precisar de luz #para explorar as cavernas...";
            sentences[35] = "Talvez os Antigos nunca existiram...";
            sentences[36] = "Os Antigos são os destruidores dos mundos.";
            sentences[37] = "Os Antigos comerão você.";
            sentences[38] = "O Criador é o último dos Antigos.";
            sentences[39] = "Seu poncho não faz sentido.";
            sentences[40] = "As células de força nos mantêm vivos.";
            sentences[41] = "Conhecimento é a virtude verdadeira. #Ignorância é o mal verdadeiro.";
            // Same age roll, 613 to 696, fixed until the pool is filled again.
            sentences[42] = "Agora eu tenho " + (612 + Random.Range(1, 85)) + " anos.";
            sentences[43] = "Como se prova a existência?";
            sentences[44] = "Nada existe realmente.";
            sentences[45] = "Tudo que você vê é resultado da #destruição tornada em criação.";
            sentences[46] = "A Tribo Manequim acredita #ser os Antigos.";
            sentences[47] = "Não consigo me lembrar da #aparência do meu mestre...";
            sentences[48] = "Alguns robôs se tornaram #corrompidos e supertemerosos.";
            sentences[49] = "Quando eu vou morrer?";
            sentences[50] = "Não quero quebrar.";
            sentences[51] = "Todos os robôs estão quebrando... #o tempo os quebrou.";
            sentences[52] = "Há tanta coisa que ainda quero fazer, #mas nada dura para sempre...";
            sentences[53] = "Nada dura para sempre.";
            sentences[54] = "Sem os Antigos, muitos de #nós não têm mais propósito.";
            sentences[55] = "Sem propósito, todos nós quebraremos.";
            sentences[56] = "A filosofia ainda tem #lugar nesse mundo, não?";
            sentences[57] = "Uma árvore cai no bosque...";
            sentences[58] = "Tudo está em ruínas...";
            sentences[59] = "A terra está retomando o solo.";
            sentences[60] = "Nos últimos poucos séculos, #tudo se tornou ferrugem e ruína.";
            sentences[61] = "Só as árvores ainda vivem.";
            sentences[62] = "Quanto tempo eu ainda #tenho para existir?";
            sentences[63] = "Eu me pergunto...";
            sentences[64] = "Sinto insetos na minha cabeça.";
            sentences[65] = "Sinto falta dos Antigos.";
            sentences[66] = "Você pode quebrar coisas, se você #tiver aprendido como esmagar...";
            sentences[67] = "O Criador não é real.";
            sentences[68] = "...Por que você está usando um poncho?";
            sentences[69] = "O que tem de tão especial nesse poncho?";
            sentences[70] = "Os pássaros são felizes.";
            sentences[71] = "Não acho que eu queira viver #sem um propósito...";
            sentences[72] = "Não há ninguém mais em #quem se espelhar.";
            sentences[73] = "Sinto-me triste.";
            sentences[74] = "Pelo menos os animais são felizes...";
            sentences[75] = "O mundo está voltando à vida.";
            sentences[76] = "Será que é bom que os #Antigos se foram? Talvez.";
            sentences[77] = "As células de força nos dão... força.";
            sentences[78] = "Alguns dizem que um robô #rei vive no Ferro-velho...";
            sentences[79] = "...";
            sentences[80] = "Não sei quanto tempo tenho para existir.";
            sentences[81] = "Talvez eu não queira mais existir.";
            sentences[82] = "O Criador me assusta.";
            sentences[83] = "É assim que o mundo deve ser?";
            sentences[84] = "Sinto falta dos velhos tempos.";
            sentences[85] = "Sinto-me tão indefeso... #tudo que posso fazer é pensar, #mas não consigo agir.";
            sentences[86] = "Eu costuma ensinar às crianças antes da calamidade. #Agora todas elas desapareceram.";
            sentences[87] = "Todas as crianças estão mortas. #Sinto falta delas...";
            sentences[88] = "O que será que causou a calamidade?";
            sentences[89] = "Por que não é possível que pelo #menos um dos Antigos ainda exista?";
            sentences[90] = "Os Antigos sabiam que tudo #isso aconteceria quando me criaram?";
            sentences[91] = "Eu sou professor e filósofo. #Mas não há mais ninguém para ensinar.";
            sentences[92] = "Sinto-me solitário.";
            sentences[93] = "Não sei se há algo de real...";
            sentences[94] = "O que será que existe na Velha Torre? #Está lacrada há séculos...";
            sentences[95] = "A calamidade destruiu toda a vida desse planeta. #Agora as plantas estão crescendo de novo...";
            sentences[96] = "O mundo era tão pacífico antes da calamidade.";
            sentences[97] = "Não é minha culpa que os Antigos me deram esse chapéu.";
            sentences[98] = "Você poderia consertar os robôs quebrados, #se aprendesse como.";
            sentences[99] = "Eu me sinto cansado.";
            sentences[100] = "Gostaria de poder dormir.";
            sentences[101] = "Ainda sou útil?";
            sentences[102] = "Às vezes, minha cabeça fica confusa.";
            sentences[103] = "Às vezes, eu me sinto estranho.";
            sentences[104] = "Gosto de andar na grama.";
            sentences[105] = "Gostaria de poder tirar esse chapéu de vez em quando.";
            sentences[106] = "Eu adoro meu chapéu.";
            sentences[107] = "Conhecimento é poder.";
            sentences[108] = "Aquele que deseja um fim, deseja os meios.";
            sentences[109] = "Por que somos todos azuis?";
            sentences[110] = "Os ponchos são tão bacanas!";
            sentences[111] = "Não sou nada, só um grão no universo.";
            sentences[112] = "Será que há algo que importa?";
            sentences[113] = "O mundo está fértil de novo.";
            sentences[114] = "Somos todas as pessoas?";
            sentences[115] = "Sinto falta dos sons dos Antigos.";
            sentences[116] = "ERRO SCRIPT ERRO";
            sentences[117] = "STRING AUSENTE";
            sentences[118] = "ERRO STRING QUEBRADA";
            sentences[119] = "Há falhas no meu sistema que precisam ser consertadas.";
            sentences[120] = "ERRO FALA AUSENTE";
            sentences[121] = "ERRO ROBÔ SENTE TRISTEZA ERRO";
            sentences[122] = "ERRO";
            sentences[123] = "ERRO SILÊNCIO É DE OURO ERRO";
            sentences[124] = "ERRO ERRO ERRO";
            sentences[125] = "42524f4b454e20535452494e47";
            sentences[126] = "544845204d414b455220495320494e2054484520544f574552";
            sentences[127] = "54484520524f424f545320464541522054484520544f574552";
            sentences[128] = "5245442049532054484520434f4c4f5552204f4620504f574552";
            sentences[129] = "54484520524f424f545320464541522054484520544f574552";
            sentences[130] = "4f4c44204f4e4553204d4144452043414c414d495459";
        }
        else if (!isTribe)
        {
            // Three-slot pool in Portuguese.
            sentences = new string[3];
            // "GLÓRIA AO REI!" has 14 characters when Ó is stored precomposed, giving 1.5 + 1.12,
            // about 2.62 seconds.
            sentences[0] = "GLÓRIA AO REI!";
            sentences[1] = "BOM DIA, COMPANHEIRO SERVIL DE MINHA GLORIOSA MAJESTADE!";
            sentences[2] = "TODA GLÓRIA AO REI DO FERRO-VELHO!";
        }
        else
        {
            // Tribe pool in Portuguese, 19 slots.
            sentences = new string[19];
            sentences[0] = "Nós somos humanos! Faça como dizemos, robô!";
            sentences[1] = "Por que estou usando uma máscara? #Que máscara?";
            sentences[2] = "Bah. Outro robô, entendi.";
            sentences[3] = "Seu poncho é tão bacana!";
            sentences[4] = "Somos a Tribo Manequim!";
            sentences[5] = "Nosso chefe governa do topo da vila.";
            sentences[6] = "Você deveria ver nosso chefe lá no céu!";
            sentences[7] = "Você provavelmente não é Antigo suficiente #para subir ao topo...";
            sentences[8] = "O quê, eu sou um robô? Que bobagem!";
            sentences[9] = "Sim, eu sou um Antigo! Humanos podem ser metal!";
            sentences[10] = "Eu não sei o que causou a calamidade... #mas não fomos nós!";
            sentences[11] = "ERRO #– ROBÔ SOFRE DELÍRIOS DE GRANDEZA –# ERRO";
            sentences[12] = "O Criador era um de nós. #Mas eu acho que ele morreu na calamidade.";
            sentences[13] = "Então, e seu eu precisar de células de força para funcionar? #Isso não me torna uma máquina!";
            sentences[14] = "Não precisamos de propósito, #nós somos as pessoas de verdade! ";
            sentences[15] = "Ninguém vê nosso chefe há anos... #eles está muito no alto! ";
            sentences[16] = "Obedeça minhas ordens, máquina! ";
            sentences[17] = "Quando eu coloquei a máscara? #Não sei o que você quer dizer.";
            // Identical to index 4, so drawing it right after that index is treated as a repeat.
            sentences[18] = "Somos a Tribo Manequim!";
        }
        // First draw for the Portuguese pool.
        setNextSentence();
    }
    /// <summary>
    /// Draws a random line whose text differs from the one it replaces, then computes how long that
    /// line should be shown. It is called at the end of every fill method, on every active Update
    /// tick, and recursively when a draw repeats.
    /// </summary>
    void setNextSentence()
    {
        // Moves the current line into previousSentence before drawing. On a recursive retry this
        // moves the rejected draw, which equals the old line, so the comparison target stays the
        // same across retries.
        previousSentence = whatToSay;
        // Integer Random.Range excludes its maximum, so the index runs from 0 to Length − 1 and
        // covers every slot of the active pool.
        whatToSay = sentences[Random.Range(0, sentences.Length)];
        // String == compares content, so two slots holding the same text count as a repeat. Each
        // retry is a fresh uniform draw; with the 3-line pool about one draw in three needs a
        // retry, and with 131 lines about one in 131.
        if (whatToSay == previousSentence)
        {
            // Returns right after the retry, so only the call that accepted a line runs the
            // duration loop below.
            setNextSentence();
            return;
        }
        // Reset before accumulating; without it each duration would pile on top of the previous
        // line's value.
        currentCharacterLength = 1.5f;
        // Adds 0.08 seconds per UTF-16 character of the raw text, including spaces, punctuation
        // and #. For "Hmm..." that is 1.5 + 6 × 0.08, about 1.98 seconds; float steps make the sum
        // approximate.
        for(int currentCharacter = 0; currentCharacter < whatToSay.Length; currentCharacter++)
        {
            currentCharacterLength += 0.08f;
        }
    }

    /// <summary>
    /// True when the player is no more than 3 world units from this object; a distance of exactly
    /// 3.0 counts as close. It reads player without a check, so Update makes sure player is set
    /// before calling it.
    /// </summary>
    bool isPonchoClose()
    {
        bool close = false;
        // Vector3.Distance is the straight-line distance in three dimensions, so a height
        // difference counts as much as a horizontal one.
        if (Vector3.Distance(transform.position, player.transform.position) > 3.0f)
        {
            return close;
        }
        close = true;
        return close;
    }

    /// <summary>
    /// Holds the shared flag for the line's duration plus two seconds, then clears it so any
    /// instance may speak on its next active tick.
    /// </summary>
    IEnumerator resetSpeech()
    {
        // StartCoroutine runs this body up to the first yield straight away, so
        // currentCharacterLength is read at that moment. Later redraws on this instance, which
        // happen on every active tick that does not speak, do not change this wait.
        yield return new WaitForSeconds(currentCharacterLength + 2.0f);
        // Unity stops a coroutine when its object is disabled or destroyed. In that case this line
        // never runs, and the flag stays true until some instance's Start clears it.
        isCurrentlySpeaking = false;
    }
}
