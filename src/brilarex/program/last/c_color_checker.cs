/*
 * Builds a localized text from an organ color and a nosologies color, both c_color_brilarex, plus
 * a semaphore mode from c_fennevan_message_controller. checkAll runs five checks, each guarded by
 * one organ color: red and brown together, then pink, blue, green and yellow. The guards do not
 * overlap, and each check is an else-if chain over the nosologies color, so at most one group of
 * keys is chosen per call. Within a group, the semaphore mode picks one middle key. Every key
 * passes through add, which localizes it through i_culture and joins nonempty pieces with a double
 * separator.
 */
using renralio.localization;
using System.Text;

namespace brilarex.program.last
{
    public class c_color_checker
    {
        /// <summary>
        /// A lone carriage return rather than a carriage return and line feed pair. add appends it
        /// twice between pieces, so consecutive texts are joined by \r\r.
        /// </summary>
        public static readonly string cv_next_line = "\r";

        /// <summary>
        /// Decides which check method can produce output: red and brown share _CheckRed, and each
        /// other color has its own method. A null value matches none of the comparisons, because
        /// the overloaded == returns false when exactly one side is null, so checkAll then returns
        /// an empty string.
        /// </summary>
        private c_color_brilarex _organ_color;
        /// <summary>
        /// Selects the group inside the chosen check method, with red and brown treated alike so
        /// that both lead to the same keys. A null value here also matches nothing and leaves the
        /// result empty, because the organ guard succeeds but every nosologies test in the chain
        /// fails.
        /// </summary>
        private c_color_brilarex _nosologies_color;
        /// <summary>
        /// Picks the middle key of a group. Red and RedBlinking give suffix 1, Orange 2,
        /// YellowBlinking 3, Yellow 4, and Green and GreenBlinking 5. A mode not in that list adds
        /// no middle key, so only the group's opening text, and for some groups its closing text,
        /// appears.
        /// </summary>
        private c_fennevan_message_controller.e_semaphore_mode _sem_color;
        /// <summary>
        /// Used only by add to turn each key into display text. add dereferences it once for every
        /// selected key, so a null culture fails at the first key of a matched group, but is never
        /// touched when no group matches.
        /// </summary>
        private i_culture _culture;

        /// <summary>
        /// Stores the four inputs by reference without any validation. No shown method reassigns
        /// these fields, so repeated checkAll calls on one instance select the same keys each time.
        /// </summary>
        public c_color_checker(c_color_brilarex organColor, c_color_brilarex nosologiesColor, c_fennevan_message_controller.e_semaphore_mode sem_color, i_culture culture)
        {
            _organ_color = organColor;
            _nosologies_color = nosologiesColor;
            _sem_color = sem_color;
            _culture = culture;
        }
        /// <summary>
        /// Runs the five checks against one builder and returns its text. Reordering these calls
        /// does not change the output as long as the organ guards stay disjoint, because at most
        /// one call appends anything. Example: for organ cv_blue, nosologies cv_green and mode
        /// Yellow, _CheckRed and _CheckPink add nothing. _CheckBlue then adds result_final_19_0 and
        /// result_final_19_4, _CheckGreen and _CheckYellow add nothing, and the result is the two
        /// localized texts joined by \r\r.
        /// </summary>
        public string checkAll()
        {
            // Shared by every check so that add can use its length to tell whether a piece is the
            // first one written.
            StringBuilder str = new StringBuilder();
            // Each check reads only the fields and the shared builder and never uses another
            // check's outcome, so the calls are independent of each other.
            _CheckRed(str);
            _CheckPink(str);
            _CheckBlue(str);
            _CheckGreen(str);
            _CheckYellow(str);
            // The result is empty when no group matched, when either color is null, or when every
            // selected key localized to an empty string.
            return str.ToString();
        }
        /// <summary>
        /// Handles organ colors red and brown, choosing among groups 1 to 5 by the nosologies
        /// color. Each of these groups places its middle key between an opening key ending in _01
        /// and a closing key ending in _02, so a match yields up to three pieces.
        /// </summary>
        private void _CheckRed(StringBuilder str)
        {
            // Group 1 needs both colors to be red or brown. This covers four combinations (red and
            // red, red and brown, brown and red, brown and brown), and all four produce the same
            // keys.
            if ((_organ_color == c_color_brilarex.cv_red || _organ_color == c_color_brilarex.cv_brown) && (_nosologies_color == c_color_brilarex.cv_red || _nosologies_color == c_color_brilarex.cv_brown))
            {
                // The opening text is added before any middle key, whatever the mode. If it
                // localizes to an empty string, the middle text becomes the first piece and gets
                // no leading separator.
                add(str, "result_final_1_01");
                // Red and RedBlinking are tested first and share suffix 1. The chain then tests
                // Orange, YellowBlinking, Yellow, and finally Green or GreenBlinking, so each mode
                // reaches at most one middle key.
                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                {
                    add(str, "result_final_1_1");
                }
                else
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                    {
                        // Orange alone selects suffix 2, and no blinking counterpart is tested for
                        // it in this chain.
                        add(str, "result_final_1_2");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                        {
                            // YellowBlinking has its own suffix 3, separate from steady Yellow at
                            // suffix 4. Blinking and steady red share suffix 1, and blinking and
                            // steady green share suffix 5.
                            add(str, "result_final_1_3");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                            {
                                add(str, "result_final_1_4");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                    )
                                {
                                    // There is no final else, so a mode outside the listed values
                                    // falls through without a middle key. The group output is then
                                    // the opening text followed directly by the closing text.
                                    add(str, "result_final_1_5");
                                }

                // The closing text is added even when no middle key was chosen. If it localizes to
                // an empty string, add writes nothing, not even a separator.
                add(str, "result_final_1_02");
            }
            else
                if ((_organ_color == c_color_brilarex.cv_red || _organ_color == c_color_brilarex.cv_brown) && _nosologies_color == c_color_brilarex.cv_pink)
                {
                    // Group 2: organ red or brown, nosologies pink. Example with mode Orange: the
                    // keys result_final_2_01, result_final_2_2 and result_final_2_02 are added,
                    // producing text1, \r\r, text2, \r\r, text3 when all three texts are nonempty.
                    add(str, "result_final_2_01");
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                    {
                        add(str, "result_final_2_1");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                        {
                            add(str, "result_final_2_2");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                            {
                                add(str, "result_final_2_3");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                {
                                    add(str, "result_final_2_4");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                        )
                                    {
                                        add(str, "result_final_2_5");
                                    }

                    // Closing key of group 2, reached for every mode, including modes that matched
                    // no middle key.
                    add(str, "result_final_2_02");
                }
                else
                    if ((_organ_color == c_color_brilarex.cv_red || _organ_color == c_color_brilarex.cv_brown) && _nosologies_color == c_color_brilarex.cv_blue)
                    {
                        // Group 3: organ red or brown, nosologies blue, with the same three-part
                        // layout as groups 1 and 2. With mode Yellow, the keys are
                        // result_final_3_01, result_final_3_4 and result_final_3_02.
                        add(str, "result_final_3_01");
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                        {
                            add(str, "result_final_3_1");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                            {
                                add(str, "result_final_3_2");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                {
                                    add(str, "result_final_3_3");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                    {
                                        add(str, "result_final_3_4");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                            )
                                        {
                                            add(str, "result_final_3_5");
                                        }

                        add(str, "result_final_3_02");
                    }
                    else
                        if ((_organ_color == c_color_brilarex.cv_red || _organ_color == c_color_brilarex.cv_brown) && _nosologies_color == c_color_brilarex.cv_green)
                        {
                            // Group 4: organ red or brown, nosologies green.
                            add(str, "result_final_4_01");
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                            {
                                add(str, "result_final_4_1");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                {
                                    add(str, "result_final_4_2");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                    {
                                        add(str, "result_final_4_3");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                        {
                                            add(str, "result_final_4_4");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                )
                                            {
                                                add(str, "result_final_4_5");
                                            }

                            // Closing key of group 4, written after whichever middle key, if any,
                            // the mode selected.
                            add(str, "result_final_4_02");
                        }
                        else
                            if ((_organ_color == c_color_brilarex.cv_red || _organ_color == c_color_brilarex.cv_brown) && _nosologies_color == c_color_brilarex.cv_yellow)
                            {
                                // Group 5: organ red or brown, nosologies yellow. The five
                                // branches of _CheckRed together cover every e_code member, with
                                // red and brown sharing group 1.
                                add(str, "result_final_5_01");
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                                {
                                    add(str, "result_final_5_1");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                    {
                                        add(str, "result_final_5_2");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                        {
                                            add(str, "result_final_5_3");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                            {
                                                add(str, "result_final_5_4");
                                            }
                                            else
                                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                    )
                                                {
                                                    add(str, "result_final_5_5");
                                                }

                                add(str, "result_final_5_02");
                            }
        }
        /// <summary>
        /// Handles organ color pink. Groups 6 and 7 use the _01 and _02 opening and closing pair.
        /// Groups 13, 14 and 15 use a single opening key ending in _0 and add no closing key, so
        /// their output has at most two pieces.
        /// </summary>
        private void _CheckPink(StringBuilder str)
        {
            // Pink organ with red or brown nosologies, where brown again maps to the same keys as
            // red.
            if (_organ_color == c_color_brilarex.cv_pink && (_nosologies_color == c_color_brilarex.cv_red || _nosologies_color == c_color_brilarex.cv_brown))
            {
                // Group 6 opening key, added before the mode chain for this group.
                add(str, "result_final_6_01");
                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                {
                    add(str, "result_final_6_1");
                }
                else
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                    {
                        add(str, "result_final_6_2");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                        {
                            add(str, "result_final_6_3");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                            {
                                add(str, "result_final_6_4");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                    )
                                {
                                    add(str, "result_final_6_5");
                                }

                // Closing key of group 6, written even when the mode chain added nothing.
                add(str, "result_final_6_02");
            }
            else
                if (_organ_color == c_color_brilarex.cv_pink && _nosologies_color == c_color_brilarex.cv_pink)
                {
                    // Group 7: organ and nosologies both pink. This is the last group in this
                    // method that adds a closing key.
                    add(str, "result_final_7_01");
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                    {
                        add(str, "result_final_7_1");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                        {
                            add(str, "result_final_7_2");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                            {
                                add(str, "result_final_7_3");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                {
                                    add(str, "result_final_7_4");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                        )
                                    {
                                        add(str, "result_final_7_5");
                                    }

                    // Closing key of group 7. The pink groups that follow end after their middle
                    // key instead.
                    add(str, "result_final_7_02");
                }
                else
                    if (_organ_color == c_color_brilarex.cv_pink && _nosologies_color == c_color_brilarex.cv_blue)
                    {
                        // Group 13: organ pink, nosologies blue. The numbers 8 to 12 are used by
                        // _CheckYellow, and the opening suffix here is _0 rather than _01.
                        add(str, "result_final_13_0");
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                        {
                            add(str, "result_final_13_1");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                            {
                                add(str, "result_final_13_2");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                {
                                    add(str, "result_final_13_3");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                    {
                                        add(str, "result_final_13_4");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                            )
                                        {
                                            // Last possible middle key of group 13. Nothing
                                            // follows it, so a mode outside the listed values
                                            // leaves only the opening text.
                                            add(str, "result_final_13_5");
                                        }
                    }
                    else
                        if (_organ_color == c_color_brilarex.cv_pink && _nosologies_color == c_color_brilarex.cv_green)
                        {
                            // Group 14: organ pink, nosologies green, with only opening and middle
                            // keys. With mode YellowBlinking, the keys are result_final_14_0 and
                            // result_final_14_3.
                            add(str, "result_final_14_0");
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                            {
                                add(str, "result_final_14_1");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                {
                                    add(str, "result_final_14_2");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                    {
                                        add(str, "result_final_14_3");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                        {
                                            add(str, "result_final_14_4");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                )
                                            {
                                                add(str, "result_final_14_5");
                                            }
                        }
                        else
                            if (_organ_color == c_color_brilarex.cv_pink && _nosologies_color == c_color_brilarex.cv_yellow)
                            {
                                // Group 15: organ pink, nosologies yellow. This last branch of the
                                // method is reached only when none of groups 6, 7, 13 or 14
                                // matched.
                                add(str, "result_final_15_0");
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                                {
                                    add(str, "result_final_15_1");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                    {
                                        add(str, "result_final_15_2");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                        {
                                            add(str, "result_final_15_3");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                            {
                                                add(str, "result_final_15_4");
                                            }
                                            else
                                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                    )
                                                {
                                                    add(str, "result_final_15_5");
                                                }
                            }
        }
        /// <summary>
        /// Handles organ color blue with groups 16 to 20. Each group uses an opening key ending in
        /// _0, one middle key chosen by the mode, and no closing key.
        /// </summary>
        private void _CheckBlue(StringBuilder str)
        {
            if (_organ_color == c_color_brilarex.cv_blue && (_nosologies_color == c_color_brilarex.cv_red || _nosologies_color == c_color_brilarex.cv_brown))
            {
                // Group 16: organ blue, nosologies red or brown.
                add(str, "result_final_16_0");
                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                {
                    add(str, "result_final_16_1");
                }
                else
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                    {
                        add(str, "result_final_16_2");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                        {
                            add(str, "result_final_16_3");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                            {
                                add(str, "result_final_16_4");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                    )
                                {
                                    // Last possible key for group 16. With no closing key, the
                                    // group ends here.
                                    add(str, "result_final_16_5");
                                }
            }
            else
                if (_organ_color == c_color_brilarex.cv_blue && _nosologies_color == c_color_brilarex.cv_pink)
                {
                    // Group 17: organ blue, nosologies pink.
                    add(str, "result_final_17_0");
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                    {
                        add(str, "result_final_17_1");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                        {
                            add(str, "result_final_17_2");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                            {
                                add(str, "result_final_17_3");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                {
                                    add(str, "result_final_17_4");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                        )
                                    {
                                        add(str, "result_final_17_5");
                                    }
                }
                else
                    if (_organ_color == c_color_brilarex.cv_blue && _nosologies_color == c_color_brilarex.cv_blue)
                    {
                        // Group 18: organ and nosologies both blue. Example with mode
                        // GreenBlinking: result_final_18_0 and then result_final_18_5 are added,
                        // joined by \r\r when both texts are nonempty.
                        add(str, "result_final_18_0");
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                        {
                            add(str, "result_final_18_1");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                            {
                                add(str, "result_final_18_2");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                {
                                    add(str, "result_final_18_3");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                    {
                                        add(str, "result_final_18_4");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                            )
                                        {
                                            add(str, "result_final_18_5");
                                        }
                    }
                    else
                        if (_organ_color == c_color_brilarex.cv_blue && _nosologies_color == c_color_brilarex.cv_green)
                        {
                            // Group 19: organ blue, nosologies green.
                            add(str, "result_final_19_0");
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                            {
                                add(str, "result_final_19_1");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                {
                                    add(str, "result_final_19_2");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                    {
                                        add(str, "result_final_19_3");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                        {
                                            add(str, "result_final_19_4");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                )
                                            {
                                                add(str, "result_final_19_5");
                                            }
                        }
                        else
                            if (_organ_color == c_color_brilarex.cv_blue && _nosologies_color == c_color_brilarex.cv_yellow)
                            {
                                // Group 20: organ blue, nosologies yellow, the final branch of
                                // _CheckBlue.
                                add(str, "result_final_20_0");
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                                {
                                    add(str, "result_final_20_1");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                    {
                                        add(str, "result_final_20_2");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                        {
                                            add(str, "result_final_20_3");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                            {
                                                add(str, "result_final_20_4");
                                            }
                                            else
                                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                    )
                                                {
                                                    add(str, "result_final_20_5");
                                                }
                            }
        }
        /// <summary>
        /// Handles organ color green with groups 21 to 25. They follow the blue layout: an opening
        /// key ending in _0, one middle key chosen by the mode, and no closing key.
        /// </summary>
        private void _CheckGreen(StringBuilder str)
        {
            if (_organ_color == c_color_brilarex.cv_green && (_nosologies_color == c_color_brilarex.cv_red || _nosologies_color == c_color_brilarex.cv_brown))
            {
                // Group 21: organ green, nosologies red or brown.
                add(str, "result_final_21_0");
                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                {
                    add(str, "result_final_21_1");
                }
                else
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                    {
                        add(str, "result_final_21_2");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                        {
                            add(str, "result_final_21_3");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                            {
                                add(str, "result_final_21_4");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                    )
                                {
                                    // The mode and the colors are independent inputs with no
                                    // cross-check between them. A green or green-blinking mode
                                    // with this color pair still gets its own text,
                                    // result_final_21_5.
                                    add(str, "result_final_21_5");
                                }
            }
            else
                if (_organ_color == c_color_brilarex.cv_green && _nosologies_color == c_color_brilarex.cv_pink)
                {
                    // Group 22: organ green, nosologies pink.
                    add(str, "result_final_22_0");
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                    {
                        add(str, "result_final_22_1");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                        {
                            add(str, "result_final_22_2");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                            {
                                add(str, "result_final_22_3");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                {
                                    add(str, "result_final_22_4");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                        )
                                    {
                                        add(str, "result_final_22_5");
                                    }
                }
                else
                    if (_organ_color == c_color_brilarex.cv_green && _nosologies_color == c_color_brilarex.cv_blue)
                    {
                        // Group 23: organ green, nosologies blue.
                        add(str, "result_final_23_0");
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                        {
                            add(str, "result_final_23_1");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                            {
                                add(str, "result_final_23_2");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                {
                                    add(str, "result_final_23_3");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                    {
                                        add(str, "result_final_23_4");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                            )
                                        {
                                            add(str, "result_final_23_5");
                                        }
                    }
                    else
                        if (_organ_color == c_color_brilarex.cv_green && _nosologies_color == c_color_brilarex.cv_green)
                        {
                            // Group 24: organ and nosologies both green. With mode Orange, the
                            // keys are result_final_24_0 and result_final_24_2.
                            add(str, "result_final_24_0");
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                            {
                                add(str, "result_final_24_1");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                {
                                    add(str, "result_final_24_2");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                    {
                                        add(str, "result_final_24_3");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                        {
                                            add(str, "result_final_24_4");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                )
                                            {
                                                add(str, "result_final_24_5");
                                            }
                            }
                        else
                            if (_organ_color == c_color_brilarex.cv_green && _nosologies_color == c_color_brilarex.cv_yellow)
                            {
                                // Group 25: organ green, nosologies yellow.
                                add(str, "result_final_25_0");
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                                {
                                    add(str, "result_final_25_1");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                    {
                                        add(str, "result_final_25_2");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                        {
                                            add(str, "result_final_25_3");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                            {
                                                add(str, "result_final_25_4");
                                            }
                                            else
                                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                    )
                                                {
                                                    // Last middle key in _CheckGreen. Group 25 then ends
                                                    // without closing text.
                                                    add(str, "result_final_25_5");
                                                }
                            }
        }
        /// <summary>
        /// Handles organ color yellow with groups 8 to 12, which use the same three-part layout as
        /// _CheckRed: an opening key ending in _01, a middle key, and a closing key ending in _02.
        /// It runs last in checkAll, but the only state it shares with the other checks is the
        /// builder.
        /// </summary>
        private void _CheckYellow(StringBuilder str)
        {
            if (_organ_color == c_color_brilarex.cv_yellow && (_nosologies_color == c_color_brilarex.cv_red || _nosologies_color == c_color_brilarex.cv_brown))
            {
                // Group 8: organ yellow, nosologies red or brown.
                add(str, "result_final_8_01");
                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                {
                    add(str, "result_final_8_1");
                }
                else
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                    {
                        add(str, "result_final_8_2");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                        {
                            add(str, "result_final_8_3");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                            {
                                add(str, "result_final_8_4");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                    )
                                {
                                    add(str, "result_final_8_5");
                                }

                // Closing key of group 8, the first group in _CheckYellow.
                add(str, "result_final_8_02");
            }
            else
                if (_organ_color == c_color_brilarex.cv_yellow && _nosologies_color == c_color_brilarex.cv_pink)
                {
                    // Group 9: organ yellow, nosologies pink.
                    add(str, "result_final_9_01");
                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                    {
                        add(str, "result_final_9_1");
                    }
                    else
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                        {
                            add(str, "result_final_9_2");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                            {
                                add(str, "result_final_9_3");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                {
                                    add(str, "result_final_9_4");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                        || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                        )
                                    {
                                        add(str, "result_final_9_5");
                                    }

                    // Closing key of group 9, added regardless of the mode.
                    add(str, "result_final_9_02");
                }
                else
                    if (_organ_color == c_color_brilarex.cv_yellow && _nosologies_color == c_color_brilarex.cv_blue)
                    {
                        // Group 10: organ yellow, nosologies blue.
                        add(str, "result_final_10_01");
                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                        {
                            add(str, "result_final_10_1");
                        }
                        else
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                            {
                                add(str, "result_final_10_2");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                {
                                    add(str, "result_final_10_3");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                    {
                                        add(str, "result_final_10_4");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                            || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                            )
                                        {
                                            add(str, "result_final_10_5");
                                        }

                        // Closing key of group 10.
                        add(str, "result_final_10_02");
                    }
                    else
                        if (_organ_color == c_color_brilarex.cv_yellow && _nosologies_color == c_color_brilarex.cv_green)
                        {
                            // Group 11: organ yellow, nosologies green.
                            add(str, "result_final_11_01");
                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                            {
                                add(str, "result_final_11_1");
                            }
                            else
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                {
                                    add(str, "result_final_11_2");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                    {
                                        add(str, "result_final_11_3");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                        {
                                            add(str, "result_final_11_4");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                )
                                            {
                                                add(str, "result_final_11_5");
                                            }

                            // Closing key of group 11.
                            add(str, "result_final_11_02");
                        }
                        else
                            if (_organ_color == c_color_brilarex.cv_yellow && _nosologies_color == c_color_brilarex.cv_yellow)
                            {
                                // Group 12: organ and nosologies both yellow. With mode Red, the
                                // keys are result_final_12_01, result_final_12_1 and
                                // result_final_12_02.
                                add(str, "result_final_12_01");
                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Red
                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.RedBlinking)
                                {
                                    add(str, "result_final_12_1");
                                }
                                else
                                    if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Orange)
                                    {
                                        add(str, "result_final_12_2");
                                    }
                                    else
                                        if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.YellowBlinking)
                                        {
                                            add(str, "result_final_12_3");
                                        }
                                        else
                                            if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Yellow)
                                            {
                                                add(str, "result_final_12_4");
                                            }
                                            else
                                                if (_sem_color == c_fennevan_message_controller.e_semaphore_mode.Green
                                                    || _sem_color == c_fennevan_message_controller.e_semaphore_mode.GreenBlinking
                                                    )
                                                {
                                                    add(str, "result_final_12_5");
                                                }

                                // Closing key of group 12. Like the other _02 keys, it is appended
                                // whichever middle key, if any, was chosen.
                                add(str, "result_final_12_02");
                            }
        }

        /// <summary>
        /// Looks up the key through the culture and appends the text. Two cv_next_line characters
        /// are inserted first, but only when something was already written and the new text is
        /// nonempty. An empty lookup result is skipped entirely, so blank texts leave no stray
        /// separators. Example: if the builder holds "A" and the lookup gives "B", the builder
        /// becomes "A\r\rB". If the lookup gives "", the builder stays "A".
        /// </summary>
        private void add(StringBuilder str, string id)
        {
            string s = _culture.localize_uid(id);
            // Both tests are needed. Without the length test, the first piece would start with
            // \r\r, and without the nonempty test, an empty text would leave a separator with
            // nothing after it.
            if (str.Length > 0 && s.Length > 0)
            {
                nextLine(str);
                nextLine(str);
            }
            // Appending an empty string leaves the builder unchanged, so this line runs
            // unconditionally.
            str.Append(s);
        }

        /// <summary>
        /// The only place that writes the separator, so changing cv_next_line changes every
        /// separator in the output.
        /// </summary>
        private void nextLine(StringBuilder str)
        {
            str.Append(cv_next_line);
        }

    }
}
