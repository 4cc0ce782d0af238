/*
 * Holds configurable limits for flying critters, level width and blimp counts; it defines no
 * methods.
 */
using UnityEngine;

public class RandomCritterGenerator : MonoBehaviour
{
  public GameObject[] flyingCritters;
  public int maxFlyingCritter = 10;
  public int minFlyingCritter = 5;
  public int levelMinWidth = 1;
  public int levelMaxWidth = 50;
  private int blimpCountMax = 4;
  private int blimpCount;
}
