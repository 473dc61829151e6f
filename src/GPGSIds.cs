// This file is auto-generated. Order of strings is not guaranteed.

public static class GPGSIds {
  public const string achievement_its_a_trap = "YOUR_ACHIEVEMENT_ID_ITS_A_TRAP"; // Its a Trap
  public const string achievement_im_fine = "YOUR_ACHIEVEMENT_ID_IM_FINE"; // AAAAAAAA!
  public const string achievement_kick_it = "YOUR_ACHIEVEMENT_ID_KICK_IT"; // Kick it!
  public const string achievement_ouch = "YOUR_ACHIEVEMENT_ID_OUCH"; // Ouch!
  public const string achievement_witness_wiener = "YOUR_ACHIEVEMENT_ID_WITNESS_WIENER"; // Witness the Wiener!
  public const string achievement_splat = "YOUR_ACHIEVEMENT_ID_SPLAT"; // Splat!
  public const string leaderboard_yard_race = "YOUR_LEADERBOARD_ID_YARD_RACE"; // Yard Race
  public const string achievement_what_is_that = "YOUR_ACHIEVEMENT_ID_WHAT_IS_THAT"; // What is that?
  public const string achievement_toasty = "YOUR_ACHIEVEMENT_ID_TOASTY"; // Toasty!
  public const string leaderboard_kitchen_rally = "YOUR_LEADERBOARD_ID_KITCHEN_RALLY"; // Kitchen Rally
  public const string leaderboard_gym_run = "YOUR_LEADERBOARD_ID_GYM_RUN"; // Gym Run
}
