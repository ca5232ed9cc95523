/*
 * Decides by reflection whether two objects agree on the properties named in watchedProperties.
 * Compare walks obj1's public properties and skips any whose name is not in that list. Plain
 * values are compared with object.Equals. List values are compared item by item, with Compare
 * calling itself on each pair, so list items are also matched only on their own watched-name
 * properties. The first difference found returns false; otherwise the result is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace echolockAppWatch.DB
{
    static class CompareObject
    {
        /// <summary>
        /// Only properties with these exact names are compared, at every level of recursion, so a
        /// list item type with none of them always compares as equal.
        /// </summary>
        static List<string> watchedProperties = new List<string>()
        { 
            "AppWatcher",
            "ConsolidateTiming",
            "DBPushTiming",
            "IsConsolidate",
            "OfflineTime",
            "WorkDays"
        };

        internal static bool Compare<T>(T obj1, T obj2)
        {
            bool IsSame = true;
            // Records whether the current obj1 item has found a partner in the inner loop.
            bool IsSameList = false;

            foreach (PropertyInfo property in obj1.GetType().GetProperties())
            {
                try
                {
                    // If obj2 has no such property, otherProperty is null, reading Name throws,
                    // and the outer catch skips that property.
                    PropertyInfo otherProperty = obj2.GetType().GetProperty(property.Name);
                    if (watchedProperties.Contains(otherProperty.Name))
                    {
                        // Matches by the runtime name of the one-parameter generic List type, so
                        // other collections fall through to the Equals branch below.
                        if (property.PropertyType.Name.Equals("List`1"))
                        {
                            try
                            {
                                dynamic value1 = property.GetValue(obj1, null);
                                dynamic value2 = otherProperty.GetValue(obj2, null);
                                // A list on one side only differs from the missing one.
                                if ((value1 == null) != (value2 == null))
                                    return false;
                                // Matched items are removed from a copy, so obj2's own list is
                                // left as it was.
                                value2 = Enumerable.ToList(value2);

                                // If both lists are null, reading Count on null throws and the
                                // empty catch lets the property pass as equal.
                                int value1Count = value1.Count;
                                int value2Count = value2.Count;
                                if (value1Count == value2Count)
                                {
                                    int index1 = value1.Count - 1;

                                    while (index1 > -1)
                                    {
                                        IsSameList = false;
                                        int index2 = value2.Count - 1;

                                        // Example: [A, A, B] against [A, B, B]: B takes the last
                                        // B, the next A takes the A, and the last A finds only B
                                        // left, so the result is false.
                                        while (index2 > -1)
                                        {
                                            if (Compare(value1[index1], value2[index2]))
                                            {
                                                // Each matched item is removed from the copy of
                                                // obj2's list so it cannot match a second item from
                                                // obj1, which makes duplicates count correctly.
                                                value2.Remove(value2[index2]);
                                                // Together with the decrement below, this ends the
                                                // inner loop after the first match.
                                                index2 = -1;
                                                IsSameList = true;
                                            }

                                            // Reaching index 0 with no match means this obj1 item
                                            // has no partner left in obj2's list.
                                            if (!IsSameList && index2 == 0)
                                            {
                                                return false;
                                            }

                                            index2--;
                                        }
                                        index1--;
                                    }
                                }
                                else
                                {
                                    // Lists whose counts differ can never match item for item.
                                    return false;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (!Equals(property.GetValue(obj1, null), otherProperty.GetValue(obj2, null)))
                        {
                            if (watchedProperties.Contains(property.Name))
                            {
                                IsSame = false;
                                return IsSame;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached only when no watched property differed; any property whose read threw counts
            // as no difference.
            return IsSame;
        }
    }
}
