/*
 * Six probability levels, ordered from HardlyEver (0) to Always (5).
 */
using System;

 [Serializable]
 public enum Probability
 {
    HardlyEver  ,
    Rare ,
    SomeTimes ,
    Often ,
    Usually ,
    Always 
 }
