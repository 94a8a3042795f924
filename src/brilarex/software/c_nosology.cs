/*
 * Builds a fixed catalogue of body-system entries and exposes it through lookup tables and ordered
 * arrays. Each entry carries an identifier, an optional parent link, a group name, Russian display
 * text, a sex filter, an age window and a list of frequency values. Everything is created once by
 * the static initializer, strictly in textual order: frequency arrays first, then top-level
 * entries, then the risk entries that link to them as parent, and last the collections that gather
 * the finished instances. After that nothing is mutable through the class's own members, so
 * callers only read.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Media;
using System.Collections.Generic;
using System.Numerics;



namespace brilarex.software {
//-------------------------------------------------------------------------------------------------
public class c_nosology {
  /// <summary>
  /// Every frequency table sits above the instances that consume it because C# runs static field
  /// initializers in textual order. If a table were moved below the entry that uses it, the
  /// constructor would receive null with no compile error. The code neither sorts nor de-duplicates
  /// these lists, so their order is exactly as written. readonly fixes only the array reference;
  /// the elements stay writable and are shared with the entry that receives them.
  /// </summary>
  protected static readonly double[] cv_frequency_kidney          = new double[]{43,53,54,54.25,54.5,63,86};
  /// <summary>
  /// The second kidney risk table repeats these four values and adds one more. A change here does
  /// not carry over to that table, because each array literal is a separate object.
  /// </summary>
  protected static readonly double[] cv_frequency_kidney_risk1    = new double[]{2.8,3.3,3.5,8.1};
  protected static readonly double[] cv_frequency_kidney_risk2    = new double[]{2.8,3.3,3.5,8.1,9.2};
  /// <summary>
  /// This table takes two values from the first kidney risk list and five from the base kidney
  /// table. It is still its own copy, so editing either source list leaves it unchanged.
  /// </summary>
  protected static readonly double[] cv_frequency_kidney_risk3    = new double[]{3.5,8.1,43,53,54,63,86};
  /// <summary>
  /// Unlike most tables, the values here are not in ascending order. Any consumer that needs a
  /// sorted sequence has to sort it itself, because nothing in this class does.
  /// </summary>
  protected static readonly double[] cv_frequency_stomach         = new double[]{73,49,59.75,55.5,74.5};
  protected static readonly double[] cv_frequency_stomach_risk1   = new double[]{9.4,10,73,83};
  protected static readonly double[] cv_frequency_liver           = new double[]{0.9,2.5,2.6,3.3,6,8.5,9.8,56,56.25};
  /// <summary>
  /// The first value is the only one missing from the base liver table. The other four also appear
  /// there, so a consumer that merges parent and risk lists would see them twice.
  /// </summary>
  protected static readonly double[] cv_frequency_liver_risk1     = new double[]{17,0.9,2.5,3.3,9.8};
  protected static readonly double[] cv_frequency_liver_risk2     = new double[]{0.9,2.5,3.3,9.8,56,63.5,74.5};
  protected static readonly double[] cv_frequency_liver_risk3     = new double[]{0.9,2.5,3.3,9.2,69,79,95.5};
  /// <summary>
  /// With eleven values this is one of the longer base tables. Its last four values come after 95.5
  /// rather than in sequence.
  /// </summary>
  protected static readonly double[] cv_frequency_cardiosystem    = new double[]{39,39.5,40,40.5,43.5,44,95.5,41,41.5,42,43};
  protected static readonly double[] cv_frequency_cardiosystem_risk1 = new double[]{3.3,6,9.2,9.45,9.5};
  protected static readonly double[] cv_frequency_cardiosystem_risk2 = new double[]{1.7,47.5,48.5,49,49.5};
  protected static readonly double[] cv_frequency_cardiosystem_risk3 = new double[]{38,38.5,95,95.5,97};
  protected static readonly double[] cv_frequency_cardiosystem_risk4 = new double[]{43.5,95.5};
  protected static readonly double[] cv_frequency_cardiosystem_risk5 = new double[]{39,39.5,99.75};
  protected static readonly double[] cv_frequency_cardiosystem_risk6 = new double[]{85.5,6.5,3.3};
  /// <summary>
  /// The three thoracic risk tables below each start with these same five values in the same order
  /// and then append their own extras. Changing this list does not update them, because each is a
  /// separate literal.
  /// </summary>
  protected static readonly double[] cv_frequency_spinechest      = new double[]{2.65,9.6,9.7,67.5,4};
  protected static readonly double[] cv_frequency_spinechest_risk1= new double[]{2.65,9.6,9.7,67.5,4,2.5,67,92};
  protected static readonly double[] cv_frequency_spinechest_risk2= new double[]{2.65,9.6,9.7,67.5,4,96};
  protected static readonly double[] cv_frequency_spinechest_risk3= new double[]{2.65,9.6,9.7,67.5,4,68.5};
  /// <summary>
  /// The first four values are the same prefix that starts the thoracic and lumbar tables. The neck
  /// list then continues with its own values instead of the thoracic extras.
  /// </summary>
  protected static readonly double[] cv_frequency_spineneck       = new double[]{2.65,9.6,9.7,67.5,2,2.5,3,3.5,95};
  protected static readonly double[] cv_frequency_spineneck_risk1 = new double[]{95,67.5};
  protected static readonly double[] cv_frequency_spineneck_risk2 = new double[]{64.5};
  /// <summary>
  /// The lumbar risk tables two to four start with this list minus 94 and then re-append 94 at the
  /// end, together with extra values. Copy that pattern when adding a similar risk table, because
  /// the lists are edited independently.
  /// </summary>
  protected static readonly double[] cv_frequency_spineback       = new double[]{2.65,9.6,9.7,67.5,76,94,95,99.9};
  protected static readonly double[] cv_frequency_spineback_risk1 = new double[]{62.5,64.5,67.5,76,76.5,95,100};
  protected static readonly double[] cv_frequency_spineback_risk2 = new double[]{2.65,9.6,9.7,67.5,76,95,99.9,2.5,67,92,94};
  protected static readonly double[] cv_frequency_spineback_risk3 = new double[]{2.65,9.6,9.7,67.5,76,95,99.9,96,94};
  protected static readonly double[] cv_frequency_spineback_risk4 = new double[]{2.65,9.6,9.7,67.5,76,95,99.9,68.5,94};
  /// <summary>
  /// This is a single-value table. Consumers that iterate frequence therefore have to handle lists
  /// of length one as well as the long lists.
  /// </summary>
  protected static readonly double[] cv_frequency_spineback_risk5 = new double[]{95};
  /// <summary>
  /// The pancreas base table has seven values. Its three risk tables below share none of them
  /// except 9.7, which appears in the third.
  /// </summary>
  protected static readonly double[] cv_frequency_pancreas        = new double[]{25,27.5,30,47.5,50,52.5,94};
  protected static readonly double[] cv_frequency_pancreas_risk1  = new double[]{4,26.5};
  protected static readonly double[] cv_frequency_pancreas_risk2  = new double[]{52,92};
  protected static readonly double[] cv_frequency_pancreas_risk3  = new double[]{9.2,9.7,38,38.5,74,75.5,89.5,95.5};
  protected static readonly double[] cv_frequency_bronchi         = new double[]{0.9,4,8,9.4,9.45,32.5,46,76.5,86,92};
  protected static readonly double[] cv_frequency_bronchi_risk1   = new double[]{0.9,4,8,9.45,82,82.5};
  protected static readonly double[] cv_frequency_bronchi_risk2   = new double[]{3.5,3.6,6.3};
  protected static readonly double[] cv_frequency_lungs           = new double[]{0.9,4,8,9.4,9.45,58.5,59,72};
  protected static readonly double[] cv_frequency_lungs_risk1     = new double[]{7.5,9.4,65.5};
  protected static readonly double[] cv_frequency_prostate        = new double[]{2.6,4,4.9,9.4,19.5};
  protected static readonly double[] cv_frequency_prostate_risk1  = new double[]{88.5,9.4};
  protected static readonly double[] cv_frequency_prostate_risk2  = new double[]{2.5,2.6,4,4.9,9.4};
  protected static readonly double[] cv_frequency_womb            = new double[]{2.5,3.5,4,4.9,9.4,9.5,88};
  protected static readonly double[] cv_frequency_womb_risk1      = new double[]{99.5};
  protected static readonly double[] cv_frequency_womb_risk2      = new double[]{57};
  protected static readonly double[] cv_frequency_womb_risk3      = new double[]{2.5};
  protected static readonly double[] cv_frequency_womb_risk4      = new double[]{45.5};
  protected static readonly double[] cv_frequency_womb_risk5      = new double[]{20,22,42,49,63};
  protected static readonly double[] cv_frequency_tubes           = new double[]{13,89};
  protected static readonly double[] cv_frequency_tubes_risk1     = new double[]{29,58.5};
  protected static readonly double[] cv_frequency_tubes_risk2     = new double[]{8.5};
  /// <summary>
  /// The first immunity risk table below is the longest risk table, with twelve entries, and it is
  /// consumed as written.
  /// </summary>
  protected static readonly double[] cv_frequency_immunity        = new double[]{11.5,19.5,26,58,69,79,84.5,97.5};
  protected static readonly double[] cv_frequency_immunity_risk1  = new double[]{0.7,1.7,2.6,9.2,9.4,35.5,36,36.5,1.7,3.8,8.1,9.6};
  protected static readonly double[] cv_frequency_immunity_risk2  = new double[]{1.2,9.4};
  protected static readonly double[] cv_frequency_thyroid         = new double[]{9.5,62};
  protected static readonly double[] cv_frequency_thyroid_risk1   = new double[]{1.6,3.2,3.8,4.8,5.8,6.4,7.2};
  protected static readonly double[] cv_frequency_thyroid_risk2   = new double[]{62.5};
  protected static readonly double[] cv_frequency_colon           = new double[]{2.6,8,9.4,60,61,62,63,64.5,66,68};
  protected static readonly double[] cv_frequency_colon_risk1     = new double[]{8.25,9.35};
  protected static readonly double[] cv_frequency_colon_risk2     = new double[]{3.5,3.8,8.1,9.4};
  protected static readonly double[] cv_frequency_colon_risk3     = new double[]{3.8,5.9,7.7,63,65};
  protected static readonly double[] cv_frequency_bladder         = new double[]{8.1,64.8,68.5,87};
  protected static readonly double[] cv_frequency_bladder_risk1   = new double[]{8.1,9.4};
  protected static readonly double[] cv_frequency_bladder_risk2   = new double[]{2.8,3.3,8.1,9.2};
  protected static readonly double[] cv_frequency_adrenal         = new double[]{52.75,53,53.5};
  protected static readonly double[] cv_frequency_adrenal_risk1   = new double[]{9.45,52.75,53};
  protected static readonly double[] cv_frequency_situational     = new double[]{43.5,88};
  protected static readonly double[] cv_frequency_emotional       = new double[]{2.2,10};
  protected static readonly double[] cv_frequency_nervous         = new double[]{2.45,3.6,3.9,6.3,8.5};
  /// <summary>
  /// At fifteen values this is the longest table. It belongs only to the semaphore entry, which is
  /// not a child of any organ.
  /// </summary>
  protected static readonly double[] cv_frequency_semaphore       = new double[]{2.2,7.5,10,17.9,20,20.4,24.5,31.1,31.5,33.3,37.5,43.5,47.5,56.5,88};
  protected static readonly double[] cv_frequency_dontuse1        = new double[]{2.65,9.6,9.7,67.5};
  protected static readonly double[] cv_frequency_dontuse2        = new double[]{9.6,69,84.5,96};
  protected static readonly double[] cv_frequency_dontuse3        = new double[]{84.5};
  protected static readonly double[] cv_frequency_dontuse4        = new double[]{9.6};
  protected static readonly double[] cv_frequency_dontuse5        = 
    new double[]{2.65,9.6,9.7,67.5,94};
  protected static readonly double[] cv_frequency_dontuse6        = new double[]{11};
  protected static readonly double[] cv_frequency_dontuse7        = new double[]{11.5};
  protected static readonly double[] cv_frequency_dontuse8        =
    new double[]{13,32.5,35,37.5,62.5,67.5};
  protected static readonly double[] cv_frequency_dontuse9        = new double[]{3.5,5.8};
  protected static readonly double[] cv_frequency_dontuse10       = new double[]{1.2,3.5,5.8,9.6};
  /// <summary>
  /// This is the placeholder entry: sex none, an age window of -1 to -1 and a null frequency list.
  /// Code that may receive it from the identifier dictionaries must check frequence for null before
  /// iterating. It sits in both dictionaries keyed by identifier but in neither array, so loops
  /// over the arrays never meet it.
  /// </summary>
  public static readonly c_nosology cv_none = 
    new c_nosology("none",
                   null,
                   "none",
                   "Нет",
                   e_human_sex.none,
                   -1,-1,
                   null);
  /// <summary>
  /// Top-level entries pass null as parent, and that null is what sets them apart from the risk
  /// entries that point back here. The window 0 to int.MaxValue gives no upper age limit in
  /// practice.
  /// </summary>
  public static readonly c_nosology cv_immunity = 
    new c_nosology("imvunity",
                   null,
                   "immunity",
                   "Иммунная система",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_immunity);
  /// <summary>
  /// A risk entry receives the already-built parent instance. It must therefore be declared after
  /// that parent, because if it were declared earlier the parent field would still be null when
  /// read and the link would be lost silently. The group name repeats the parent's, which is how
  /// entries of one organ share a name.
  /// </summary>
  public static readonly c_nosology cv_immunity_risk1 =
    new c_nosology("imvunity_risk1",
                   cv_immunity,
                   "immunity",
                   "Иммунная система, риск 1",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_immunity_risk1);
  /// <summary>
  /// The lower age bound is raised to 9 while the upper stays open, so this risk applies from that
  /// age upward. The first immunity risk keeps 0.
  /// </summary>
  public static readonly c_nosology cv_immunity_risk2 =
    new c_nosology("imvunity_risk2",
                   cv_immunity,
                   "immunity",
                   "Иммунная система, риск 2",
                   e_human_sex.any,
                   9,int.MaxValue,
                   cv_frequency_immunity_risk2);
  /// <summary>
  /// This parent has six risk entries, the most of any group. All six are listed under its
  /// identifier in the risk dictionary further down.
  /// </summary>
  public static readonly c_nosology cv_cardiosystem =
    new c_nosology("cardiosystem",
                   null,
                   "cardiosystem",
                   "Сердечно-сосудистая система",
                   e_human_sex.any,
                    0,int.MaxValue,
                    cv_frequency_cardiosystem);
  /// <summary>
  /// The lower age bounds of the six cardiovascular risks are 12, 10, 3, 35, 50 and 20. The risk
  /// number therefore does not follow age, and code ordering risks by threshold must sort them
  /// itself.
  /// </summary>
  public static readonly c_nosology cv_cardiosystem_risk1  =
    new c_nosology("cardiosystem_risk1",
                   cv_cardiosystem,
                   "cardiosystem",
                   "Сердечно-сосудистая система, риск 1",
                   e_human_sex.any,
                   12,int.MaxValue,
                   cv_frequency_cardiosystem_risk1);
  public static readonly c_nosology cv_cardiosystem_risk2  =
    new c_nosology("cardiosystem_risk2",
                   cv_cardiosystem,
                   "cardiosystem",
                   "Сердечно-сосудистая система, риск 2",
                   e_human_sex.any,
                   10,int.MaxValue,
                   cv_frequency_cardiosystem_risk2);
  public static readonly c_nosology cv_cardiosystem_risk3 =
    new c_nosology("cardiosystem_risk3",
                   cv_cardiosystem,
                   "cardiosystem",
                   "Сердечно-сосудистая система, риск 3",
                   e_human_sex.any,
                   3,int.MaxValue,
                   cv_frequency_cardiosystem_risk3);
  /// <summary>
  /// This entry has a lower bound of 35 and a two-value table, while the next one has a bound of
  /// 50, the highest lower bound among the cardiovascular risks.
  /// </summary>
  public static readonly c_nosology cv_cardiosystem_risk4 =
    new c_nosology("cardiosystem_risk4",
                   cv_cardiosystem,
                   "cardiosystem",
                   "Сердечно-сосудистая система, риск 4",
                   e_human_sex.any,
                   35,int.MaxValue,
                   cv_frequency_cardiosystem_risk4);
  public static readonly c_nosology cv_cardiosystem_risk5 =
    new c_nosology("cardiosystem_risk5",
                   cv_cardiosystem,
                   "cardiosystem",
                   "Сердечно-сосудистая система, риск 5",
                   e_human_sex.any,
                   50,int.MaxValue,
                   cv_frequency_cardiosystem_risk5);
  public static readonly c_nosology cv_cardiosystem_risk6 =
    new c_nosology("cardiosystem_risk6",
                   cv_cardiosystem,
                   "cardiosystem",
                   "Сердечно-сосудистая система, риск 6",
                   e_human_sex.any,
                   20,int.MaxValue,
                   cv_frequency_cardiosystem_risk6);
  /// <summary>
  /// The neck group has two risk entries, with lower age bounds of 19 and 30.
  /// </summary>
  public static readonly c_nosology cv_spineneck = 
    new c_nosology("spineneck",
                   null,
                   "spineneck",
                   "Позвоночник: шейный отдел",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_spineneck);
  public static readonly c_nosology cv_spineneck_risk1 = 
    new c_nosology("spineneck_risk1",
                   cv_spineneck,
                   "spineneck",
                   "Позвоночник: шейный отдел, риск 1",
                   e_human_sex.any,
                   19,int.MaxValue,
                   cv_frequency_spineneck_risk1);
  public static readonly c_nosology cv_spineneck_risk2 = 
    new c_nosology("spineneck_risk2",
                   cv_spineneck,
                   "spineneck",
                   "Позвоночник: шейный отдел, риск 2",
                   e_human_sex.any,
                   30,int.MaxValue,
                   cv_frequency_spineneck_risk2);
  /// <summary>
  /// The thoracic group has three risk entries. Each of their tables extends this entry's five
  /// values with extra ones.
  /// </summary>
  public static readonly c_nosology cv_spinechest = 
    new c_nosology("spinechest",
                   null,
                   "spinechest",
                   "Позвоночник: грудной отдел",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_spinechest);
  /// <summary>
  /// The thoracic risk bounds are 30, 25 and 10. As with the other groups, the risk number does not
  /// follow the age order.
  /// </summary>
  public static readonly c_nosology cv_spinechest_risk1 = 
    new c_nosology("spinechest_risk1",
                   cv_spinechest,
                   "spinechest",
                   "Позвоночник: грудной отдел, риск 1",
                   e_human_sex.any,
                   30,int.MaxValue,
                   cv_frequency_spinechest_risk1);
  public static readonly c_nosology cv_spinechest_risk2 = 
    new c_nosology("spinechest_risk2",
                   cv_spinechest,
                   "spinechest",
                   "Позвоночник: грудной отдел, риск 2",
                   e_human_sex.any,
                   25,int.MaxValue,
                   cv_frequency_spinechest_risk2);
  public static readonly c_nosology cv_spinechest_risk3 = 
    new c_nosology("spinechest_risk3",
                   cv_spinechest,
                   "spinechest",
                   "Позвоночник: грудной отдел, риск 3",
                   e_human_sex.any,
                   10,int.MaxValue,
                   cv_frequency_spinechest_risk3);
  /// <summary>
  /// The lumbar group has five risk entries, the second largest group after the cardiovascular one.
  /// </summary>
  public static readonly c_nosology cv_spineback = 
    new c_nosology("spineback",
                   null,
                   "spineback",
                   "Позвоночник: пояснично-крестцовый отдел",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_spineback);
  public static readonly c_nosology cv_spineback_risk1 = 
    new c_nosology("spineback_risk1",
                   cv_spineback,
                   "spineback",
                   "Позвоночник: пояснично-крестцовый отдел, риск 1",
                   e_human_sex.any,
                   19,int.MaxValue,
                   cv_frequency_spineback_risk1);
  public static readonly c_nosology cv_spineback_risk2 = 
    new c_nosology("spineback_risk2",
                   cv_spineback,
                   "spineback",
                   "Позвоночник: пояснично-крестцовый отдел, риск 2",
                   e_human_sex.any,
                   30,int.MaxValue,
                   cv_frequency_spineback_risk2);
  public static readonly c_nosology cv_spineback_risk3 = 
    new c_nosology("spineback_risk3",
                   cv_spineback,
                   "spineback",
                   "Позвоночник: пояснично-крестцовый отдел, риск 3",
                   e_human_sex.any,
                   25,int.MaxValue,
                   cv_frequency_spineback_risk3);
  public static readonly c_nosology cv_spineback_risk4 = 
    new c_nosology("spineback_risk4",
                   cv_spineback,
                   "spineback",
                   "Позвоночник: пояснично-крестцовый отдел, риск 4",
                   e_human_sex.any,
                   10,int.MaxValue,
                   cv_frequency_spineback_risk4);
/// <summary>
/// This entry shares the lower bound 19 with the first lumbar risk. It carries a single frequency
/// value that also appears in every other lumbar list.
/// </summary>
public static readonly c_nosology cv_spineback_risk5 = 
    new c_nosology("spineback_risk5",
                   cv_spineback,
                   "spineback",
                   "Позвоночник: пояснично-крестцовый отдел, риск 5",
                   e_human_sex.any,
                   19,int.MaxValue,
                   cv_frequency_spineback_risk5);
  /// <summary>
  /// The bronchi group has two risk entries. Their lower age bounds, 3 and 2, are both above the
  /// parent's 0.
  /// </summary>
  public static readonly c_nosology cv_bronchi = 
    new c_nosology("bronchi",
                   null,
                   "bronchi",
                   "Бронхи",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_bronchi);
  public static readonly c_nosology cv_bronchi_risk1 = 
    new c_nosology("bronchi_risk1",
                   cv_bronchi,
                   "bronchi",
                   "Бронхи, риск 1",
                   e_human_sex.any,
                   3,int.MaxValue,
                   cv_frequency_bronchi_risk1);
  public static readonly c_nosology cv_bronchi_risk2 = 
    new c_nosology("bronchi_risk2",
                   cv_bronchi,
                   "bronchi",
                   "Бронхи, риск 2",
                   e_human_sex.any,
                   2,int.MaxValue,
                   cv_frequency_bronchi_risk2);
  /// <summary>
  /// The lungs group has only one risk entry, so its risk-dictionary value is a one-element array.
  /// </summary>
  public static readonly c_nosology cv_lungs = 
    new c_nosology("lungs",
                   null,
                   "lungs",
                   "Легкие",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_lungs);
  /// <summary>
  /// The lower bound stays at 0, the same as the parent. The age window therefore adds no
  /// restriction here; only the frequency list differs.
  /// </summary>
  public static readonly c_nosology cv_lungs_risk1 = 
    new c_nosology("lungs_risk1",
                   cv_lungs,
                   "lungs",
                   "Легкие, риск 1",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_lungs_risk1);
  /// <summary>
  /// The liver group has three risks. Only the second one raises the lower age bound, to 12.
  /// </summary>
  public static readonly c_nosology cv_liver = 
    new c_nosology("liver",
                   null,
                   "liver",
                   "Печень",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_liver);
  public static readonly c_nosology cv_liver_risk1 = 
    new c_nosology("liver_risk1",
                   cv_liver,
                   "liver",
                   "Печень, риск 1",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_liver_risk1);
  public static readonly c_nosology cv_liver_risk2 = 
    new c_nosology("liver_risk2",
                   cv_liver,
                   "liver",
                   "Печень, риск 2",
                   e_human_sex.any,
                   12,int.MaxValue,
                   cv_frequency_liver_risk2);
  public static readonly c_nosology cv_liver_risk3 = 
    new c_nosology("liver_risk3",
                   cv_liver,
                   "liver",
                   "Печень, риск 3",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_liver_risk3);
  /// <summary>
  /// The stomach group has a single risk entry, with a lower bound of 14.
  /// </summary>
  public static readonly c_nosology cv_stomach = 
    new c_nosology("stomach",
                   null,
                   "stomach",
                   "Желудок",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_stomach);
  public static readonly c_nosology cv_stomach_risk1 = 
    new c_nosology("stomach_risk1",
                   cv_stomach,
                   "stomach",
                   "Желудок, риск 1",
                   e_human_sex.any,
                   14,int.MaxValue,
                   cv_frequency_stomach_risk1);
  /// <summary>
  /// Of the three colon risks, the first keeps bound 0 and the other two start at 3 and 4.
  /// </summary>
  public static readonly c_nosology cv_colon = 
    new c_nosology("colon",
                   null,
                   "colon",
                   "Толстый кишечник",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_colon);
  public static readonly c_nosology cv_colon_risk1 = 
    new c_nosology("colon_risk1",
                   cv_colon,
                   "colon",
                   "Толстый кишечник, риск 1",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_colon_risk1);
  public static readonly c_nosology cv_colon_risk2 = 
    new c_nosology("colon_risk2",
                   cv_colon,
                   "colon",
                   "Толстый кишечник, риск 2",
                   e_human_sex.any,
                   3,int.MaxValue,
                   cv_frequency_colon_risk2);
  public static readonly c_nosology cv_colon_risk3 = 
    new c_nosology("colon_risk3",
                   cv_colon,
                   "colon",
                   "Толстый кишечник, риск 3",
                   e_human_sex.any,
                   4,int.MaxValue,
                   cv_frequency_colon_risk3);
  /// <summary>
  /// The pancreas risks start at 4, 5 and 30. The last has the widest frequency list in the group.
  /// </summary>
  public static readonly c_nosology cv_pancreas = 
    new c_nosology("pancreas",
                   null,
                   "pancreas",
                   "Поджелудочная железа",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_pancreas);
  public static readonly c_nosology cv_pancreas_risk1 =
    new c_nosology("pancreas_risk1",
                   cv_pancreas,
                   "pancreas",
                   "Поджелудочная железа, риск 1",
                   e_human_sex.any,
                   4,int.MaxValue,
                   cv_frequency_pancreas_risk1);
  public static readonly c_nosology cv_pancreas_risk2 = 
    new c_nosology("pancreas_risk2",
                   cv_pancreas,
                   "pancreas",
                   "Поджелудочная железа, риск 2",
                   e_human_sex.any,
                   5,int.MaxValue,
                   cv_frequency_pancreas_risk2);
  public static readonly c_nosology cv_pancreas_risk3 = 
    new c_nosology("pancreas_risk3",
                   cv_pancreas,
                   "pancreas",
                   "Поджелудочная железа, риск 3",
                   e_human_sex.any,
                   30,int.MaxValue,
                   cv_frequency_pancreas_risk3);
  /// <summary>
  /// The thyroid risks start at 12 and 5.
  /// </summary>
  public static readonly c_nosology cv_thyroid = 
    new c_nosology("thyroid",
                   null,
                   "thyroid",
                   "Щитовидная железа",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_thyroid);
  public static readonly c_nosology cv_thyroid_risk1 =
    new c_nosology("thyroid_risk1",
                   cv_thyroid,
                   "thyroid",
                   "Щитовидная железа, риск 1",
                   e_human_sex.any,
                   12,int.MaxValue,
                   cv_frequency_thyroid_risk1);
  public static readonly c_nosology cv_thyroid_risk2 =
    new c_nosology("thyroid_risk2",
                   cv_thyroid,
                   "thyroid",
                   "Щитовидная железа, риск 2",
                   e_human_sex.any,
                   5,int.MaxValue,
                   cv_frequency_thyroid_risk2);
  /// <summary>
  /// The adrenal group has one risk entry with bound 0. Its table reuses two values from this base
  /// list.
  /// </summary>
  public static readonly c_nosology cv_adrenal = 
    new c_nosology("adrenal",
                   null,
                   "adrenal",
                   "Надпочечник",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_adrenal);
  public static readonly c_nosology cv_adrenal_risk1 =
    new c_nosology("adrenal_risk1",
                   cv_adrenal,
                   "adrenal",
                   "Надпочечник, риск 1",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_adrenal_risk1);
  /// <summary>
  /// The kidney risks start at 5, 0 and 18.
  /// </summary>
  public static readonly c_nosology cv_kidney = 
    new c_nosology("kidney",
                   null,
                   "kidney",
                   "Почки",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_kidney);
  public static readonly c_nosology cv_kidney_risk1 = 
    new c_nosology("kidney_risk1",
                   cv_kidney,
                   "kidney",
                   "Почки, риск 1",
                   e_human_sex.any,
                   5,int.MaxValue,
                   cv_frequency_kidney_risk1);
  public static readonly c_nosology cv_kidney_risk2 = 
    new c_nosology("kidney_risk2",
                   cv_kidney,
                   "kidney",
                   "Почки, риск 2",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_kidney_risk2);
  public static readonly c_nosology cv_kidney_risk3 = 
    new c_nosology("kidney_risk3",
                   cv_kidney,
                   "kidney",
                   "Почки, риск 3",
                   e_human_sex.any,
                   18,int.MaxValue,
                   cv_frequency_kidney_risk3);
  /// <summary>
  /// The bladder risks start at 1 and 3.
  /// </summary>
  public static readonly c_nosology cv_bladder = 
    new c_nosology("bladder",
                   null,
                   "bladder",
                   "Мочевой пузырь",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_bladder);
  public static readonly c_nosology cv_bladder_risk1 = 
    new c_nosology("bladder_risk1",
                   cv_bladder,
                   "bladder",
                   "Мочевой пузырь, риск 1",
                   e_human_sex.any,
                   1,int.MaxValue,
                   cv_frequency_bladder_risk1);
  public static readonly c_nosology cv_bladder_risk2 = 
    new c_nosology("bladder_risk2",
                   cv_bladder,
                   "bladder",
                   "Мочевой пузырь, риск 2",
                   e_human_sex.any,
                   3,int.MaxValue,
                   cv_frequency_bladder_risk2);
  /// <summary>
  /// The sex filter is man. The constructor copies nothing from the parent, so each prostate risk
  /// below has to pass the same filter again explicitly.
  /// </summary>
  public static readonly c_nosology cv_prostate = 
    new c_nosology("prostate",
                   null,
                   "prostate",
                   "Простата",
                   e_human_sex.man,
                   0,int.MaxValue,
                   cv_frequency_prostate);
  public static readonly c_nosology cv_prostate_risk1 = 
    new c_nosology("prostate_risk1",
                   cv_prostate,
                   "prostate",
                   "Простата, риск 1",
                   e_human_sex.man,
                   19,int.MaxValue,
                   cv_frequency_prostate_risk1);
  public static readonly c_nosology cv_prostate_risk2 = 
    new c_nosology("prostate_risk2",
                   cv_prostate,
                   "prostate",
                   "Простата, риск 2",
                   e_human_sex.man,
                   25,int.MaxValue,
                   cv_frequency_prostate_risk2);
  /// <summary>
  /// The sex filter is woman, and each of the five risks repeats it, for the same reason as in the
  /// prostate group. The risk bounds are 14, 14, 19, 19 and 13.
  /// </summary>
  public static readonly c_nosology cv_womb = 
    new c_nosology("womb",
                   null,
                   "womb",
                   "Матка",
                   e_human_sex.woman,
                   0,int.MaxValue,
                   cv_frequency_womb);
  public static readonly c_nosology cv_womb_risk1 = 
    new c_nosology("womb_risk1",
                   cv_womb,
                   "womb",
                   "Матка, риск 1",
                   e_human_sex.woman,
                   14,int.MaxValue,
                   cv_frequency_womb_risk1);
  public static readonly c_nosology cv_womb_risk2 = 
    new c_nosology("womb_risk2",
                   cv_womb,
                   "womb",
                   "Матка, риск 2",
                   e_human_sex.woman,
                   14,int.MaxValue,
                   cv_frequency_womb_risk2);
  public static readonly c_nosology cv_womb_risk3 = 
    new c_nosology("womb_risk3",
                   cv_womb,
                   "womb",
                   "Матка, риск 3",
                   e_human_sex.woman,
                   19,int.MaxValue,
                   cv_frequency_womb_risk3);
  public static readonly c_nosology cv_womb_risk4 = 
    new c_nosology("womb_risk4",
                   cv_womb,
                   "womb",
                   "Матка, риск 4",
                   e_human_sex.woman,
                   19,int.MaxValue,
                   cv_frequency_womb_risk4);
  public static readonly c_nosology cv_womb_risk5 = 
    new c_nosology("womb_risk5",
                   cv_womb,
                   "womb",
                   "Матка, риск 5",
                   e_human_sex.woman,
                   13,int.MaxValue,
                   cv_frequency_womb_risk5);
  /// <summary>
  /// This is the second group limited to woman, with two risks starting at 11 and 19.
  /// </summary>
  public static readonly c_nosology cv_tubes = 
    new c_nosology("tubes",
                   null,
                   "tubes",
                   "Маточные трубы",
                   e_human_sex.woman,
                   0,int.MaxValue,
                   cv_frequency_tubes);
  public static readonly c_nosology cv_tubes_risk1 = 
    new c_nosology("tubes_risk1",
                   cv_tubes,
                   "tubes",
                   "Маточные трубы, риск 1",
                   e_human_sex.woman,
                   11,int.MaxValue,
                   cv_frequency_tubes_risk1);
  public static readonly c_nosology cv_tubes_risk2 = 
    new c_nosology("tubes_risk2",
                   cv_tubes,
                   "tubes",
                   "Маточные трубы, риск 2",
                   e_human_sex.woman,
                   19,int.MaxValue,
                   cv_frequency_tubes_risk2);
  /// <summary>
  /// The three condition entries share the group name "state". That makes name unsuitable as a
  /// unique key; only identifier is used to key the dictionaries. They have no parent and no risk
  /// list, and unlike organ entries they start at ages 3, 10 and 7.
  /// </summary>
  public static readonly c_nosology cv_situational =
    new c_nosology("situational",
                   null,
                   "state",
                   "Напряжение компенсаторных сил организма (стрессовое состояние) - ситуативное",
                   e_human_sex.any,
                   3,int.MaxValue,
                   cv_frequency_situational);
  public static readonly c_nosology cv_emotional =
    new c_nosology("emotiona",
                   null,
                   "state",
                   "Признак Усталости / Внутреннего эмоционального напряжения",
                   e_human_sex.any,
                   10,int.MaxValue,
                   cv_frequency_emotional);
  public static readonly c_nosology cv_nervous =
    new c_nosology("nervous",
                   null,
                   "state",
                   "Признаки Неврозов, раздражительности",
                   e_human_sex.any,
                   7,int.MaxValue,
                   cv_frequency_nervous);
  /// <summary>
  /// This entry stands alone with its own group name and the longest frequency list. Like the state
  /// entries it appears in the identifier collections but not in the organ array or the risk
  /// dictionary.
  /// </summary>
  public static readonly c_nosology cv_semaphore =
    new c_nosology("semaphore",
                   null,
                   "semaphores",
                   "Семафор",
                   e_human_sex.any,
                   0,int.MaxValue,
                   cv_frequency_semaphore);
  /// <summary>
  /// Identifier lookup limited to the 23 entries without a parent: the placeholder, the 18 organs,
  /// the three states and the semaphore. Keys are typed object but hold strings, and Dictionary
  /// compares them with the string's own Equals and GetHashCode, so looking up an equal string
  /// finds the entry. A duplicate identifier throws while the type initializes, which makes every
  /// later use of the class fail with TypeInitializationException.
  /// </summary>
  public static readonly Dictionary<object, c_nosology> cv_nosologyes_basic = new Dictionary<object, c_nosology>(){
    {cv_none.identifier, cv_none },
    {cv_immunity.identifier, cv_immunity },
    {cv_cardiosystem.identifier, cv_cardiosystem },
    {cv_spineneck.identifier, cv_spineneck },
    {cv_spinechest.identifier, cv_spinechest },
    {cv_spineback.identifier, cv_spineback },
    {cv_bronchi.identifier, cv_bronchi },
    {cv_lungs.identifier, cv_lungs },
    {cv_liver.identifier, cv_liver },
    {cv_stomach.identifier, cv_stomach },
    {cv_colon.identifier, cv_colon },
    {cv_pancreas.identifier, cv_pancreas },
    {cv_thyroid.identifier, cv_thyroid },
    {cv_adrenal.identifier, cv_adrenal },
    {cv_kidney.identifier, cv_kidney },
    {cv_bladder.identifier, cv_bladder },
    {cv_prostate.identifier, cv_prostate },
    {cv_womb.identifier, cv_womb },
    {cv_tubes.identifier, cv_tubes },
    {cv_situational.identifier, cv_situational},
    {cv_emotional.identifier, cv_emotional},
    {cv_nervous.identifier, cv_nervous},
    {cv_semaphore.identifier, cv_semaphore},
  };
  /// <summary>
  /// Holds the 18 organ entries in a fixed order, which is the order in which callers walking this
  /// array visit them. The placeholder, the state entries and the semaphore are left out, so a loop
  /// here meets only entries that have frequency lists and risk lists.
  /// </summary>
  public static readonly c_nosology[] cv_nosologyes_array = new c_nosology[]{
    cv_immunity,
    cv_cardiosystem,
    cv_spineneck,
    cv_spinechest,
    cv_spineback,
    cv_bronchi,
    cv_lungs,
    cv_liver,
    cv_stomach,
    cv_colon,
    cv_pancreas,
    cv_thyroid,
    cv_adrenal,
    cv_kidney,
    cv_bladder,
    cv_prostate,
    cv_womb,
    cv_tubes,
  };
  /// <summary>
  /// Maps a parent's identifier to the array of its risk entries; the keys are the same 18 organs
  /// as the array above. For example, looking up cv_cardiosystem.identifier returns six entries,
  /// while lungs, stomach and adrenal each return one. Keys such as the placeholder or a state are
  /// absent, so the indexer throws KeyNotFoundException for them and TryGetValue is needed when
  /// such input is possible.
  /// </summary>
  public static readonly Dictionary<object, c_nosology[]> cv_nosologyes_risk =
    new Dictionary<object, c_nosology[]>{
    {cv_immunity.identifier,      new c_nosology[] {cv_immunity_risk1, cv_immunity_risk2}},
    {cv_cardiosystem.identifier,  new c_nosology[] {cv_cardiosystem_risk1, cv_cardiosystem_risk2, cv_cardiosystem_risk3, cv_cardiosystem_risk4, cv_cardiosystem_risk5, cv_cardiosystem_risk6}},
    {cv_spineneck.identifier,     new c_nosology[ ] {cv_spineneck_risk1, cv_spineneck_risk2}},
    {cv_spinechest.identifier,    new c_nosology[ ] {cv_spinechest_risk1, cv_spinechest_risk2, cv_spinechest_risk3}}, 
    {cv_spineback.identifier,     new c_nosology[ ] {cv_spineback_risk1, cv_spineback_risk2, cv_spineback_risk3, cv_spineback_risk4, cv_spineback_risk5}}, 
    {cv_bronchi.identifier,       new c_nosology[ ] {cv_bronchi_risk1, cv_bronchi_risk2}},
    {cv_lungs.identifier,         new c_nosology[ ] {cv_lungs_risk1}}, 
    {cv_liver.identifier,         new c_nosology[ ] {cv_liver_risk1, cv_liver_risk2, cv_liver_risk3}},
    {cv_stomach.identifier,       new c_nosology[ ] {cv_stomach_risk1}}, 
    {cv_colon.identifier,         new c_nosology[ ] {cv_colon_risk1, cv_colon_risk2, cv_colon_risk3}}, 
    {cv_pancreas.identifier,      new c_nosology[ ] {cv_pancreas_risk1, cv_pancreas_risk2, cv_pancreas_risk3}},
    {cv_thyroid.identifier,       new c_nosology[ ] {cv_thyroid_risk1, cv_thyroid_risk2}},
    {cv_adrenal.identifier,       new c_nosology[ ] {cv_adrenal_risk1}}, 
    {cv_kidney.identifier,        new c_nosology[ ] {cv_kidney_risk1, cv_kidney_risk2, cv_kidney_risk3}},
    {cv_bladder.identifier,       new c_nosology[ ] {cv_bladder_risk1, cv_bladder_risk2}},  
    {cv_prostate.identifier,      new c_nosology[ ] {cv_prostate_risk1, cv_prostate_risk2}}, 
    {cv_womb.identifier,          new c_nosology[ ] {cv_womb_risk1, cv_womb_risk2, cv_womb_risk3, cv_womb_risk4, cv_womb_risk5}},
    {cv_tubes.identifier,         new c_nosology[ ] {cv_tubes_risk1, cv_tubes_risk2}},
  };
  /// <summary>
  /// Flat identifier lookup over all 72 entries, parents and risks alike. For example, the key
  /// "kidney_risk3" returns the entry whose parent is cv_kidney and whose lower age bound is 18. A
  /// new entry has to be added here and to the array below by hand, because neither collection is
  /// built from the other.
  /// </summary>
  public static readonly Dictionary<object, c_nosology> cv_nosologyes =
    new Dictionary<object, c_nosology>(){
    { cv_none.identifier, cv_none },
    { cv_immunity.identifier, cv_immunity },
    { cv_immunity_risk1.identifier, cv_immunity_risk1 },
    { cv_immunity_risk2.identifier, cv_immunity_risk2 },
    { cv_cardiosystem.identifier, cv_cardiosystem },
    { cv_cardiosystem_risk1.identifier, cv_cardiosystem_risk1 },
    { cv_cardiosystem_risk2.identifier, cv_cardiosystem_risk2 },
    { cv_cardiosystem_risk3.identifier, cv_cardiosystem_risk3 },
    { cv_cardiosystem_risk4.identifier, cv_cardiosystem_risk4 },
    { cv_cardiosystem_risk5.identifier, cv_cardiosystem_risk5 },
    { cv_cardiosystem_risk6.identifier, cv_cardiosystem_risk6 },
    { cv_spineneck.identifier, cv_spineneck },
    { cv_spineneck_risk1.identifier, cv_spineneck_risk1 },
    { cv_spineneck_risk2.identifier, cv_spineneck_risk2 },
    { cv_spinechest.identifier, cv_spinechest },
    { cv_spinechest_risk1.identifier, cv_spinechest_risk1 },
    { cv_spinechest_risk2.identifier, cv_spinechest_risk2 },
    { cv_spinechest_risk3.identifier, cv_spinechest_risk3 },
    { cv_spineback.identifier, cv_spineback },
    { cv_spineback_risk1.identifier, cv_spineback_risk1 },
    { cv_spineback_risk2.identifier, cv_spineback_risk2 },
    { cv_spineback_risk3.identifier, cv_spineback_risk3 },
    { cv_spineback_risk4.identifier, cv_spineback_risk4 },
    { cv_spineback_risk5.identifier, cv_spineback_risk5 },
    { cv_bronchi.identifier, cv_bronchi },
    { cv_bronchi_risk1.identifier, cv_bronchi_risk1 },
    { cv_bronchi_risk2.identifier, cv_bronchi_risk2 },
    { cv_lungs.identifier, cv_lungs },
    { cv_lungs_risk1.identifier, cv_lungs_risk1 },
    { cv_liver.identifier, cv_liver },
    { cv_liver_risk1.identifier, cv_liver_risk1 },
    { cv_liver_risk2.identifier, cv_liver_risk2 },
    { cv_liver_risk3.identifier, cv_liver_risk3 },
    { cv_stomach.identifier, cv_stomach },
    { cv_stomach_risk1.identifier, cv_stomach_risk1 },
    { cv_colon.identifier, cv_colon },
    { cv_colon_risk1.identifier, cv_colon_risk1 },
    { cv_colon_risk2.identifier, cv_colon_risk2 },
    { cv_colon_risk3.identifier, cv_colon_risk3 },
    { cv_pancreas.identifier, cv_pancreas },
    { cv_pancreas_risk1.identifier, cv_pancreas_risk1 },
    { cv_pancreas_risk2.identifier, cv_pancreas_risk2 },
    { cv_pancreas_risk3.identifier, cv_pancreas_risk3 },
    { cv_thyroid.identifier, cv_thyroid },
    { cv_thyroid_risk1.identifier, cv_thyroid_risk1 },
    { cv_thyroid_risk2.identifier, cv_thyroid_risk2 },
    { cv_adrenal.identifier, cv_adrenal },
    { cv_adrenal_risk1.identifier, cv_adrenal_risk1 },
    { cv_kidney.identifier, cv_kidney },
    { cv_kidney_risk1.identifier, cv_kidney_risk1 },
    { cv_kidney_risk2.identifier, cv_kidney_risk2 },
    { cv_kidney_risk3.identifier, cv_kidney_risk3 },
    { cv_bladder.identifier, cv_bladder },
    { cv_bladder_risk1.identifier, cv_bladder_risk1 },
    { cv_bladder_risk2.identifier, cv_bladder_risk2 },
    { cv_prostate.identifier, cv_prostate },
    { cv_prostate_risk1.identifier, cv_prostate_risk1 },
    { cv_prostate_risk2.identifier, cv_prostate_risk2 },
    { cv_womb.identifier, cv_womb },
    { cv_womb_risk1.identifier, cv_womb_risk1 },
    { cv_womb_risk2.identifier, cv_womb_risk2 },
    { cv_womb_risk3.identifier, cv_womb_risk3 },
    { cv_womb_risk4.identifier, cv_womb_risk4 },
    { cv_womb_risk5.identifier, cv_womb_risk5 },
    { cv_tubes.identifier, cv_tubes },
    { cv_tubes_risk1.identifier, cv_tubes_risk1 },
    { cv_tubes_risk2.identifier, cv_tubes_risk2 },
    { cv_situational.identifier, cv_situational},
    { cv_emotional.identifier, cv_emotional},
    { cv_nervous.identifier, cv_nervous},
    { cv_semaphore.identifier, cv_semaphore},
  };
  /// <summary>
  /// Contains the same entries as the dictionary above except the placeholder, 71 in all. Each
  /// parent is followed directly by its risks and the list ends with the three states and the
  /// semaphore, so iteration keeps that grouping.
  /// </summary>
  public static readonly c_nosology[] cv_nosologyes_all_array = new c_nosology[]{
    cv_immunity,
    cv_immunity_risk1,
    cv_immunity_risk2,
    cv_cardiosystem,
    cv_cardiosystem_risk1,
    cv_cardiosystem_risk2,
    cv_cardiosystem_risk3,
    cv_cardiosystem_risk4,
    cv_cardiosystem_risk5,
    cv_cardiosystem_risk6,
    cv_spineneck,
    cv_spineneck_risk1,
    cv_spineneck_risk2,
    cv_spinechest,
    cv_spinechest_risk1,
    cv_spinechest_risk2,
    cv_spinechest_risk3,
    cv_spineback,
    cv_spineback_risk1,
    cv_spineback_risk2,
    cv_spineback_risk3,
    cv_spineback_risk4,
    cv_spineback_risk5,
    cv_bronchi,
    cv_bronchi_risk1,
    cv_bronchi_risk2,
    cv_lungs,
    cv_lungs_risk1,
    cv_liver,
    cv_liver_risk1,
    cv_liver_risk2,
    cv_liver_risk3,
    cv_stomach,
    cv_stomach_risk1,
    cv_colon,
    cv_colon_risk1,
    cv_colon_risk2,
    cv_colon_risk3,
    cv_pancreas,
    cv_pancreas_risk1,
    cv_pancreas_risk2,
    cv_pancreas_risk3,
    cv_thyroid,
    cv_thyroid_risk1,
    cv_thyroid_risk2,
    cv_adrenal,
    cv_adrenal_risk1,
    cv_kidney,
    cv_kidney_risk1,
    cv_kidney_risk2,
    cv_kidney_risk3,
    cv_bladder,
    cv_bladder_risk1,
    cv_bladder_risk2,
    cv_prostate,
    cv_prostate_risk1,
    cv_prostate_risk2,
    cv_womb,
    cv_womb_risk1,
    cv_womb_risk2,
    cv_womb_risk3,
    cv_womb_risk4,
    cv_womb_risk5,
    cv_tubes,
    cv_tubes_risk1,
    cv_tubes_risk2,
    cv_situational,
    cv_emotional,
    cv_nervous,
    cv_semaphore,
  };
  #region methods
    /// <summary>
    /// Typed object rather than string. Every instance built here passes a string, and the
    /// dictionaries rely on that type's equality.
    /// </summary>
    protected object _identifier;
    /// <summary>
    /// Null for top-level entries. For a risk entry it is the same instance the parent's own static
    /// field holds, so the two can be compared by reference.
    /// </summary>
    protected c_nosology _parent;
    /// <summary>
    /// A group key shared by a parent and all its risks, and by the three state entries. It is not
    /// unique across the catalogue.
    /// </summary>
    protected string _name;
    /// <summary>
    /// The text shown to users, which ToString returns.
    /// </summary>
    protected string _description;
    /// <summary>
    /// The only values used here are none, any, man and woman. Whether the filter is enforced is
    /// left to the consumers.
    /// </summary>
    protected e_human_sex _for_sex; 
    /// <summary>
    /// The lower bound runs from -1 for the placeholder up to 50. The upper bound is int.MaxValue
    /// on every real entry and -1 on the placeholder.
    /// </summary>
    protected int _from_age;
    protected int _till_age;
    /// <summary>
    /// This is the same array object as the static table passed in. Writing into it through the
    /// getter changes the data for every reader of that entry.
    /// </summary>
    protected double[] _frequence;
    #region common
      /// <summary>
      /// Getters only, so every field stays fixed after construction. The frequence getter still
      /// returns the live array, not a copy.
      /// </summary>
      public object identifier { get { return _identifier; } }
      public c_nosology parent { get { return _parent; } }
      public string name { get { return _name; } }
      public string description { get { return _description; } }
      public e_human_sex for_sex { get { return _for_sex; } }
      public int from_age { get { return _from_age; } }
      public int till_age { get { return _till_age; } }
      public double[] frequence { get { return _frequence; } }
      /// <summary>
      /// Returns the description, so wherever an entry is turned into text, such as string
      /// concatenation or a list control's default item display, the Russian label appears.
      /// </summary>
      public override string ToString() {
        return _description;
      }
      /// <summary>
      /// The constructor stores each argument as given and checks nothing. A null parent or
      /// frequence, a lower bound above the upper, or a duplicate identifier is accepted here. A
      /// duplicate identifier only fails later, when the dictionaries are filled.
      /// </summary>
      public c_nosology(object identifier,
                       c_nosology parent,
                       string name,
                       string description,
                       e_human_sex sex,
                       int from_age,int till_age,
                       double[] frequence) {
        _identifier = identifier;
        _parent = parent;
        _name = name;
        _description = description;
        _for_sex = sex;
        _from_age = from_age;
        _till_age = till_age;
        // Only the reference is kept; the array is not cloned. This entry and the static table
        // therefore share one set of elements.
        _frequence = frequence;
      }
    #endregion
  #endregion
} // class c_nosology
//-------------------------------------------------------------------------------------------------
}
