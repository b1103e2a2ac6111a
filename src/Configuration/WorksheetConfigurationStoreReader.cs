/*
 * Builds a Configuration object by walking an Excel worksheet laid out as an indented tree. A
 * property name sits in the column equal to its nesting level, and its value sits in the next
 * column to the right. Every reader method shares one row/level cursor: each section reader steps
 * one row down and one column right on entry, then consumes rows until a cell to its left is
 * non-empty. It hands control back with the row left where it stopped, so its caller reads that
 * row next. Scratch fields pass the open section from a parent reader to its children, so nested
 * calls must follow the order the sheet encodes. Several readers finish with a check that throws
 * CanvasConfigurationReadException when required data is missing.
 */
using System;
using log4net;
using Excel = Microsoft.Office.Interop.Excel;
using SolleVex.Exceptions;

namespace SolleVex.Configuration
{
    /// <summary>
    /// Holds one read in progress: the target configuration, the sheet, the 1-based cursor and the
    /// scratch objects for whichever section is open. One instance can serve more than one sheet,
    /// because read(Configuration, Worksheet) swaps the targets and resets the cursor.
    /// </summary>
    class WorksheetConfigurationStoreReader
    {
        /// <summary>
        /// Target object that the readers fill in place; menu sections and reference update
        /// requests are added to its collections as soon as they are opened.
        /// </summary>
        private Configuration configuration;
        /// <summary>
        /// Sheet read through Cells[row, column], both indexes 1-based, using each cell's Text,
        /// Value2 or Value.
        /// </summary>
        private Excel.Worksheet configurationWorksheet;
        /// <summary>
        /// Scratch value shared by several switch cases and by rowContainsHigherLevelName, which
        /// overwrites it on every call; its value holds only until the next reader or helper call.
        /// </summary>
        private String tempString;
        /// <summary>
        /// Scratch result of readBoolean; null means the cell was empty or its value did not
        /// convert to a boolean.
        /// </summary>
        private bool? tempBoolean;
        /// <summary>
        /// Scratch result of readInt; null means the cell was empty, not numeric or out of int
        /// range.
        /// </summary>
        private int? tempInt;
        /// <summary>
        /// Row of the cell being read. Within a read it only moves forward, so returning from a
        /// nested reader leaves it on the first row the caller has not yet seen.
        /// </summary>
        private int currentRow = 1;
        /// <summary>
        /// Column holding property names for the section being read; a property's value is in
        /// column currentLevel + 1. Each nested reader raises this by one on entry and lowers it on
        /// every normal exit, so after a read that completes it is back to 1.
        /// </summary>
        private int currentLevel = 1;
        /// <summary>
        /// Menu section currently open; readMenuItem appends items to it and menuItemNameExists
        /// searches it, so items can only be read inside a section.
        /// </summary>
        private MenuSection tempMenuSection;

        /// <summary>
        /// Request currently open; the worksheet readers attach their entries to it and search it
        /// for duplicate worksheet names.
        /// </summary>
        private ReferenceUpdateRequest tempReferenceUpdateRequest;
        /// <summary>
        /// Worksheet entry being built; column names are appended to it, and it is attached to the
        /// open request once its Worksheet Name row is read.
        /// </summary>
        private ReferenceUpdateWorksheet tempReferenceUpdateRequestWorksheet;

        /// <summary>
        /// Stores the targets without reading anything; read() then starts at row 1, level 1, from
        /// the field initializers.
        /// </summary>
        public WorksheetConfigurationStoreReader(Configuration configuration, Excel.Worksheet worksheet) 
        {
            this.configuration = configuration;
            this.configurationWorksheet = worksheet;
        }

        /// <summary>
        /// Replaces the targets and reads them from the top-left cell.
        /// </summary>
        public void read(Configuration configuration, Excel.Worksheet worksheet)
        {
            this.configuration = configuration;
            this.configurationWorksheet = worksheet;
            // Resetting the cursor lets one reader run again on another sheet; without it the new
            // read would begin where the last one stopped.
            this.currentRow = 1;
            this.currentLevel = 1;

            this.read();
        }

        /// <summary>
        /// Top-level loop: reads a name from column 1 and dispatches on it, with section headers
        /// starting a nested reader. It stops after a long run of empty name cells and then checks
        /// the required properties. Any name not listed in the switch throws, so column 1 may hold
        /// only known properties.
        /// </summary>
        public void read()
        {
            //initialize values
            int failCount = 0;

            String name = null;
            String version = null;
            String password = null;
            bool menuFound = false;
            bool credentialSetsFound = false;

            // failCount counts consecutive empty name cells and resets on each named row. A null
            // name seen while the count is 101 ends the loop, so the read stops on the 102nd empty
            // row in a row, which is left unadvanced; shorter gaps between properties are skipped.
            do
            {
                // Reads column currentLevel, which is 1 here because each nested reader restores
                // the level before returning.
                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;


                    switch (name)
                    {
                        case "Version":
                            version = readString();
                            // Compared against the cell's displayed text, so the cell must show
                            // exactly 1.0; a numeric cell displaying 1 is rejected.
                            if (version == null || !version.Equals("1.0"))
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid version.", this.currentRow, this.currentLevel);
                            }
                            configuration.Version = version;
                            // Each scalar case advances one row itself; the section cases below
                            // leave the row movement to the nested reader.
                            this.currentRow += 1;
                            break;

                        case "Password":
                            password = readString();
                            // readString() returns empty text as is, so only a failed cell read
                            // reaches this throw; an empty Password value cell stores an empty
                            // string.
                            if (password == null )
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Password.", this.currentRow, this.currentLevel + 1);
                            }
                            configuration.Password = password;
                            this.currentRow += 1;
                            break;

                        case "Fail On Hook Error":

                            //optional...
                            tempBoolean = this.readBoolean();
                            // Leaving the row out is allowed. Once the name is present, an empty
                            // cell or a value that is not a true Excel boolean gives null and
                            // throws.
                            if (tempBoolean == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Fail On Hook Error.", this.currentRow, this.currentLevel + 1);
                            }
                            configuration.FailOnHookError = tempBoolean;
                            this.currentRow += 1;

                            break;
                        case "Max Communication Retries":

                            //optional...
                            tempInt = this.readInt();
                            // readInt uses Convert.ToInt32, so 3.6 in the cell becomes 4 and 2.5
                            // becomes 2 by rounding to even. Empty, non-numeric or out-of-range
                            // values give null and throw here.
                            if (tempInt == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Max Communication Retries.", this.currentRow, this.currentLevel + 1);
                            }
                            configuration.MaxCommunicationsRetries = tempInt;
                            this.currentRow += 1;

                            break;

                        case "Base Canvas API URL":

                            tempString = readString();
                            // The URL is stored as displayed text; nothing here checks its form.
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Web Services URL.", this.currentRow, this.currentLevel + 1);
                            }
                            configuration.BaseCanvasAPIURL = tempString;
                            this.currentRow += 1;
                            break;

                        case "ContinueFromLast":

                            //optional...
                            this.configuration.ContinueFromLast = this.readExplicitBoolean();
                            this.currentRow += 1;

                            break;
                        case "Credential Sets":
                            // The required section is marked as seen before it is read.
                            // readCredentialSets starts on the row after this header and leaves
                            // currentRow on the first row outside the section, so no increment
                            // follows.
                            credentialSetsFound = true;
                            this.readCredentialSets();
                            break;

                        case "Reference Update Requests":
                            // Same hand-off as credential sets, but readComplete does not require
                            // this section to be present.
                            this.readReferenceUpdateRequests();
                            break;

                        default:
                            // Names are matched exactly, including case and spacing, and an
                            // unmatched name stops the whole read.
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);

                    }//end switch
                }//end else
            } while (true); //end while loop

            // Reached only after the run of empty rows; an exception from the switch skips these
            // checks.
            this.readComplete(version, password, menuFound, credentialSetsFound);

        }

        /// <summary>
        /// Final checks on what the top-level loop gathered: the Version and Password rows must
        /// both have been read and the Credential Sets header must have appeared. These exceptions
        /// carry only a message, with no row or column.
        /// </summary>
        protected void readComplete(String version, String password, bool menuFound, bool credentialSetsFound)
        {
            if (version == null)
            {
                throw new CanvasConfigurationReadException("Missing version property.");
            }
            if (password == null)
            {
                throw new CanvasConfigurationReadException("Missing Password property");
            }
            if (!credentialSetsFound)
            {
                throw new CanvasConfigurationReadException("Missing credential sets property.");
            }
        }

        /// <summary>
        /// Reads the children of a menu header one column to the right and accepts only Menu
        /// Section entries. Like the other section readers, it returns as soon as a row holds text
        /// in any column left of its level, leaving that row for its caller.
        /// </summary>
        protected void readMenu()
        {
            //initialize values
            this.currentLevel++;
            // The level goes up so later rows are read one column further right; the row moves
            // past the header, whose own value cell is not read.
            this.currentRow++;

            int failCount = 0;
            String name = null;

            do
            {
                // Checked before reading a name, so a parent's next property in a column to the
                // left ends this section even when this column is also filled.
                if (rowContainsHigherLevelName())
                {
                    this.readMenuComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;

                    switch (name)
                    {

                        case "Menu Section":
                            readMenuSection();
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);


                    }//end switch
                }//end else
            } while (true); //end while loop

            // Leaving through the empty-row limit also restores the level, so the caller resumes
            // at its own column on the same row and starts its own empty-row count there.
            this.readMenuComplete();
            this.currentLevel--;
        }

        protected void readMenuComplete()
        {
        }

        /// <summary>
        /// Opens a new MenuSection, adds it to the configuration at once and makes it the target
        /// for readMenuItem through tempMenuSection. It then reads the Name and Menu Items rows
        /// under it.
        /// </summary>
        protected void readMenuSection()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;

            String menuSectionName = null;

            tempMenuSection = new MenuSection();
            // The section joins MenuSections before any of its rows are read.
            this.configuration.MenuSections.Add(tempMenuSection);

            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readMenuSectionComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;

                    switch (name)
                    {
                        case "Name":
                            //required...
                            menuSectionName = this.readString();
                            if (menuSectionName == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid name.", this.currentRow, this.currentLevel + 1);
                            }
                            // Rejects a name for which the configuration's menuSectionExists
                            // reports a match.
                            if (configuration.menuSectionExists(menuSectionName))
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Duplicate credential set name", this.currentRow, this.currentLevel + 1);
                            }
                            tempMenuSection.Name = menuSectionName;

                            this.currentRow += 1;
                            break;

                        case "Menu Items":
                            this.readMenuItems();
                            //Already incremented
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);


                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readMenuSectionComplete();
            this.currentLevel--;
        }

        protected void readMenuSectionComplete()
        {
        }

        /// <summary>
        /// Container for the Menu Item entries of the open section; it stores nothing itself and
        /// accepts no other names.
        /// </summary>
        protected void readMenuItems()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;


            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readMenuItemsComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;

                    switch (name)
                    {

                        case "Menu Item":
                            readMenuItem();
                            //already incremented
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);


                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readMenuItemsComplete();
            this.currentLevel--;
        }

        protected void readMenuItemsComplete()
        {
        }

        /// <summary>
        /// Builds one MenuItem and appends it to tempMenuSection.MenuItems before reading its rows,
        /// then fills Name, Description, Command and Visible from the value column. On exit,
        /// readMenuItemComplete checks the captured name and command.
        /// </summary>
        protected void readMenuItem()
        {
            this.currentRow++;
            this.currentLevel++;

            //initialize values
            int failCount = 0;
            String name = null;

            String menuItemName = null;
            String menuItemCommand = null;

            MenuItem menuItem = new MenuItem();
            this.tempMenuSection.MenuItems.Add(menuItem);



            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readMenuItemComplete(menuItemName, menuItemCommand);
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;

                    switch (name)
                    {

                        case "Name":

                            //required...
                            menuItemName = this.readString();
                            if (menuItemName == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid name.", this.currentRow, this.currentLevel + 1);
                            }

                            //check duplicate name
                            if (this.menuItemNameExists(menuItemName))
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Duplicate name.", this.currentRow, this.currentLevel + 1);
                            }
                            menuItem.Name = menuItemName;

                            this.currentRow += 1;

                            break;


                        case "Description":
                            //required...
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Description.", this.currentRow, this.currentLevel + 1);
                            }
                            menuItem.Description = tempString;

                            this.currentRow += 1;

                            break;

                        case "Command":
                            //required...
                            menuItemCommand = this.readString();
                            if (menuItemCommand == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Missing command property.", this.currentRow, this.currentLevel + 1);
                            }
                            menuItem.Command = menuItemCommand;

                            this.currentRow += 1;
                            break;

                        case "Visible":
                            //required...
                            tempBoolean = this.readBoolean();
                            // Needs a true Excel boolean; an empty cell or text such as yes
                            // converts to null and throws.
                            if (tempBoolean == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Visible Value.", this.currentRow, this.currentLevel + 1);
                            }
                            menuItem.Visible = tempBoolean;

                            this.currentRow += 1;

                            break;
                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);


                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readMenuItemComplete(menuItemName, menuItemCommand);
            this.currentLevel--;
        }

        /// <summary>
        /// Scans tempMenuSection.MenuItems in order and compares each Name with case-sensitive
        /// String.Equals, returning true on the first match. Items in other sections are not
        /// searched, so two sections may share an item name.
        /// </summary>
        protected bool menuItemNameExists(String menuItemName)
        {
            foreach (MenuItem item in this.tempMenuSection.MenuItems)
            {
                if (item.Name.Equals(menuItemName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks only that Name and Command were read. The row reported is where the cursor
        /// stopped, past the item's rows.
        /// </summary>
        protected void readMenuItemComplete(String menuItemName, String menuItemCommand)
        {
            if (menuItemName == null)
            {
                throw new Exceptions.CanvasConfigurationReadException("Missing name property.", this.currentRow, this.currentLevel + 1);
            }
            if (menuItemCommand == null)
            {
                throw new Exceptions.CanvasConfigurationReadException("Missing command property.", this.currentRow, this.currentLevel + 1);
            }
        }

        /// <summary>
        /// Reads Credential Set entries one level below the header. On leaving, by either exit,
        /// readCredentialSetsComplete requires that one of them became the default.
        /// </summary>
        protected void readCredentialSets()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;

            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readCredentialSetsComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;


                    switch (name)
                    {


                        case "Credential Set":
                            readCredentialSet();
                            //already incremented
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);


                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readCredentialSetsComplete();
            this.currentLevel--;
        }

        /// <summary>
        /// Throws when, after all sets are read, the configuration reports no default set. Sets
        /// become the default by readCredentialSetComplete assigning
        /// configuration.DefaultCredentialSet.
        /// </summary>
        protected void readCredentialSetsComplete()
        {
            if (!configuration.DefaultCredentialSetSet)
            {
                throw new CanvasConfigurationReadException("No default credential set specified.", currentRow, currentLevel);
            }
        }

        /// <summary>
        /// Collects one credential set's rows into a new CredentialSet and into local copies of the
        /// required fields, then registers it through readCredentialSetComplete. The set is not
        /// added to the configuration until its checks pass, so a set that throws is not
        /// registered.
        /// </summary>
        protected void readCredentialSet()
        {
            //Moving to actual name/value pairs
            currentRow++;
            //this is for nesting of values
            currentLevel++;

            //initialize values
            int failCount = 0;
            String name = null;

            // Locals mirror the values written to credentialSet; only the name, username and
            // password are passed on for validation.
            String csName = null;
            String csUsername = null;
            String csPassword = null;
            bool csUseApiKey = false;
            String csApiKey = null;

            bool csProxyEnabled = false;
            String csProxyServer = null;
            int csProxyPort = 0;
            String csProxyDomain = null;
            String csProxyUsername = null;
            String csProxyPassword = null;

            CredentialSet credentialSet = new CredentialSet();


            while (true)
            {
                // Example: a set at level 3 fills rows 4 to 7, and row 8 holds Reference Update
                // Requests in column A. This check fires on row 8, the set completes,
                // readCredentialSets fires the same check and returns, and read() then handles row
                // 8.
                if (rowContainsHigherLevelName())
                {
                    this.readCredentialSetComplete(credentialSet, csName, csUsername, csPassword);
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;

                    switch (name)
                    {
                        case "Name":

                            //required...
                            csName = this.readString();
                            if (csName == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid name.", this.currentRow, this.currentLevel + 1);
                            }


                            //check duplicate name
                            if (this.configuration.CredentialSets.ContainsKey(csName))
                            {
                                // CredentialSets holds the non-default sets keyed by name, and it
                                // is filled as each set completes; the match uses the dictionary's
                                // key comparer.
                                throw new Exceptions.CanvasConfigurationReadException("Duplicate credential set name", this.currentRow, this.currentLevel + 1);
                            }
                            credentialSet.Name = csName;

                            this.currentRow += 1;

                            break;


                        case "Description":
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid description.", this.currentRow, this.currentLevel + 1);
                            }
                            credentialSet.Description = tempString;

                            this.currentRow += 1;

                            break;

                        case "Default":
                            // An empty or non-boolean cell throws. FALSE is accepted any number of
                            // times.
                            tempBoolean = readBoolean();
                            if (tempBoolean == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid description.", this.currentRow, this.currentLevel + 1);
                            }

                            // Rejects a Default row of TRUE when a default has already been
                            // registered from an earlier set.
                            if (tempBoolean.Value && configuration.DefaultCredentialSetSet)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("More than one default credential set specified.", this.currentRow, this.currentLevel + 1);
                            }
                            credentialSet.DefaultCredential = tempBoolean;

                            this.currentRow += 1;

                            break;

                        case "Username":
                            csUsername = this.readString();
                            if (csUsername == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid E-mail.", this.currentRow, this.currentLevel + 1);
                            }
                            credentialSet.Username = csUsername;

                            this.currentRow += 1;

                            break;

                        case "Password":
                            csPassword = readString();
                            if (csPassword == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Password.", this.currentRow, this.currentLevel + 1);
                            }
                            credentialSet.Password = csPassword;

                            this.currentRow += 1;
                            break;
                        
                        case "ApiKey":
                            // The row named ApiKey is read as text and parsed with bool.TryParse,
                            // which accepts True or False in any case with surrounding spaces. Any
                            // other text leaves csUseApiKey false without error, and the result
                            // goes to UseApiKey.
                            String stringValue = this.readString();
                            if (stringValue == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid use ApiKey.", this.currentRow, this.currentLevel + 1);
                            }
                            bool.TryParse(stringValue, out csUseApiKey);
                            credentialSet.UseApiKey = csUseApiKey;

                            this.currentRow += 1;

                            break;

                        case "UseApiKey":
                            // The row named UseApiKey supplies the text stored in ApiKey; only a
                            // failed cell read throws.
                            csApiKey = this.readString();
                            if (csApiKey == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid ApiKey.", this.currentRow, this.currentLevel + 1);
                            }
                            credentialSet.ApiKey = csApiKey;

                            this.currentRow += 1;

                            break;

                        case "ProxyEnabled":
                            // None of the proxy rows can fail. An empty or unconvertible boolean
                            // becomes false, a bad port becomes 0, and text values are stored even
                            // when empty or null.
                            csProxyEnabled = this.readExplicitBoolean();
                            credentialSet.ProxyEnabled = csProxyEnabled;
                            this.currentRow += 1;
                            break;

                        case "ProxyServer":
                            csProxyServer = this.readString();
                            credentialSet.ProxyServer = csProxyServer;
                            this.currentRow += 1;
                            break;

                        case "ProxyPort":
                            // readExplicitInt converts with Convert.ToInt32, so a port of 8080.4
                            // becomes 8080 and text that is not a number becomes 0.
                            csProxyPort = this.readExplicitInt();
                            credentialSet.ProxyPort = csProxyPort;
                            this.currentRow += 1;
                            break;

                        case "ProxyDomain":
                            csProxyDomain = this.readString();
                            credentialSet.ProxyDomain = csProxyDomain;
                            this.currentRow += 1;
                            break;

                        case "ProxyUsername":
                            csProxyUsername = this.readString();
                            credentialSet.ProxyUsername = csProxyUsername;
                            this.currentRow += 1;
                            break;

                        case "ProxyPassword":
                            csProxyPassword = this.readString();
                            credentialSet.ProxyPassword = csProxyPassword;
                            this.currentRow += 1;
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);
                    }//end switch
                }//end else
            }//end while loop

            this.readCredentialSetComplete(credentialSet, csName, csUsername, csPassword);
            this.currentLevel--;
        }

        /// <summary>
        /// Validates the three required values, then stores the set either as the configuration's
        /// default or in CredentialSets under its name. The default set goes only to
        /// DefaultCredentialSet and is not added to the dictionary.
        /// </summary>
        protected void readCredentialSetComplete(CredentialSet credentialSet, String csName, String csUsername, String csPassword)
        {
            if (csName == null)
            {
                throw new Exceptions.CanvasConfigurationReadException("Missing name property.", this.currentRow, this.currentLevel + 1);
            }
            if (csUsername == null)
            {
                throw new Exceptions.CanvasConfigurationReadException("Missing Username property.", this.currentRow, this.currentLevel + 1);
            }
            if (csPassword == null)
            {
                throw new Exceptions.CanvasConfigurationReadException("Missing Password property", this.currentRow, this.currentLevel + 1);
            }

            if (credentialSet.DefaultCredential.Value)
            {
                this.configuration.DefaultCredentialSet = credentialSet;
            }
            else
            {
                // Dictionary.Add throws on a repeated key, but the check on the Name row has
                // already rejected a name matching an earlier set, with a cell position.
                this.configuration.CredentialSets.Add(credentialSet.Name, credentialSet);
            }



        }

        /// <summary>
        /// Container for the Reference Update Request entries; its completion step does nothing.
        /// </summary>
        protected void readReferenceUpdateRequests()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;

            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readReferenceUpdateRequestsComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;
                    switch (name)
                    {
                        case "Reference Update Request":
                            this.readReferenceUpdateRequest();
                            //already incremented
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);
                    }//end switch
                }//end else
            } while (true); //end while loop

            this.currentLevel--;
            this.readReferenceUpdateRequestsComplete();            
        }

        protected void readReferenceUpdateRequestsComplete()
        {
        }

        /// <summary>
        /// Opens a ReferenceUpdateRequest, appends it to ReferenceUpdateRequests at once and keeps
        /// it in tempReferenceUpdateRequest for the worksheet readers. Its Name row also registers
        /// it in the Requests dictionary, so it becomes reachable by name only once that row is
        /// read.
        /// </summary>
        protected void readReferenceUpdateRequest()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;

            string requestName = null;

            this.tempReferenceUpdateRequest = new ReferenceUpdateRequest();
            this.configuration.ReferenceUpdateRequests.Add(this.tempReferenceUpdateRequest);

            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readReferenceUpdateRequestComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;

                    switch (name)
                    {
                        case "Name":
                            //required...
                            requestName = this.readString();
                            if (requestName == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid name.", this.currentRow, this.currentLevel + 1);
                            }

                            //check duplicate name
                            if (configuration.Requests.ContainsKey(requestName))
                            {
                                // Checked against every name already in Requests, including one
                                // added by an earlier Name row of this same request.
                                throw new Exceptions.CanvasConfigurationReadException("Duplicate reference update request names", this.currentRow, this.currentLevel + 1);
                            }

                            this.tempReferenceUpdateRequest.Name = requestName;
                            // Registered as soon as the name is valid, before the request's
                            // remaining rows are read.
                            this.configuration.Requests.Add(this.tempReferenceUpdateRequest.Name, this.tempReferenceUpdateRequest);
                            this.currentRow++;
                            break;


                        case "Base Canvas API URL":
                            //required...
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Web Services URL", this.currentRow, this.currentLevel + 1);
                            }

                            this.tempReferenceUpdateRequest.BaseCanvasAPIURL = tempString;
                            this.currentRow++;
                            break;

                        case "Credential Set Name":
                            //required...
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Credential Set Name", this.currentRow, this.currentLevel + 1);
                            }
                            // The credential set is stored by name only; nothing here looks it up
                            // among the sets read earlier.
                            this.tempReferenceUpdateRequest.CredentialSetName = tempString;
                            this.currentRow += 1;
                            break;

                        case "Worksheets":
                            // Hands the rows below to the worksheet list reader, which moves the
                            // row itself.
                            this.readReferenceUpdateRequestWorksheets();
                            break;


                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);


                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readReferenceUpdateRequestComplete();
            this.currentLevel--;
        }

        protected void readReferenceUpdateRequestComplete()
        {

        }

        /// <summary>
        /// Container for the Worksheet entries of the open request; any other name throws.
        /// </summary>
        protected void readReferenceUpdateRequestWorksheets()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;

            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readReferenceUpdateRequestWorksheetsComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;


                    switch (name)
                    {
                        case "Worksheet":
                            this.readReferenceUpdateRequestWorksheet();
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);

                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readReferenceUpdateRequestWorksheetsComplete();
            this.currentLevel--;
        }

        protected void readReferenceUpdateRequestWorksheetsComplete()
        {

        }

        /// <summary>
        /// Builds one ReferenceUpdateWorksheet in tempReferenceUpdateRequestWorksheet, writing
        /// settings and columns to it as their rows come. It is attached to the request's
        /// Worksheets only when its Worksheet Name row is read. User Group and User Group Column
        /// exclude each other: whichever of the two comes second throws.
        /// </summary>
        protected void readReferenceUpdateRequestWorksheet()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;

            String worksheetName = null;
            String userGroup = null;
            String userGroupColumn = null;

            this.tempReferenceUpdateRequestWorksheet = new ReferenceUpdateWorksheet();

            do
            {
                if (rowContainsHigherLevelName())
                {
                    this.readReferenceUpdateRequestWorksheetComplete();
                    this.currentLevel--;
                    return;
                }

                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;
                    switch (name)
                    {
                        case "Worksheet Name":
                            //required...
                            worksheetName = this.readString();
                            if (worksheetName == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid name.", this.currentRow, this.currentLevel + 1);
                            }

                            //check duplicate name
                            if (this.referenceUpdateRequestWorkSheetContains(worksheetName))
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Duplicate reference update request worksheet", this.currentRow, this.currentLevel + 1);
                            }
                            this.tempReferenceUpdateRequestWorksheet.WorksheetName = worksheetName;

                            // Attaching only after the name is set means every entry that
                            // referenceUpdateRequestWorkSheetContains scans already has a name.
                            this.tempReferenceUpdateRequest.Worksheets.Add(this.tempReferenceUpdateRequestWorksheet);
                            this.currentRow += 1;

                            break;

                        case "Data Set":
                            //optional...
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Dataset", this.currentRow, this.currentLevel + 1);
                            }
                            this.tempReferenceUpdateRequestWorksheet.DataSet = tempString;
                            this.currentRow += 1;

                            break;

                        case "User Group":
                            //optional...
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid User Group", this.currentRow, this.currentLevel + 1);
                            }
                            // A User Group Column read earlier for this worksheet makes this row
                            // an error; the reverse check is in the User Group Column case.
                            if (userGroupColumn != null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("User Group Column has already been specified", this.currentRow, this.currentLevel + 1);
                            }
                            userGroup = tempString;
                            this.tempReferenceUpdateRequestWorksheet.UserGroup = tempString;
                            this.currentRow += 1;
                            break;


                        case "User Group Column":
                            //optional...
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid User Group", this.currentRow, this.currentLevel + 1);
                            }
                            if (userGroup != null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("User Group has already been specified", this.currentRow, this.currentLevel + 1);
                            }
                            userGroupColumn = tempString;
                            this.tempReferenceUpdateRequestWorksheet.UserGroupColumn = tempString;

                            this.currentRow += 1;
                            break;

                        case "Append":
                            //optional...
                            tempBoolean = this.readBoolean();
                            // Once the row is present, its value must be a true Excel boolean; an
                            // empty cell throws.
                            if (tempBoolean == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Append Value", this.currentRow, this.currentLevel + 1);
                            }
                            this.tempReferenceUpdateRequestWorksheet.Append = tempBoolean;
                            this.currentRow += 1;
                            break;

                        case "Column Names":
                            // Column names go straight into the worksheet object, whether or not
                            // it has been attached to the request yet.
                            this.readReferenceUpdateRequestColumnNames();
                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);

                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readReferenceUpdateRequestWorksheetComplete();
            this.currentLevel--;
        }

        /// <summary>
        /// Searches only the open request's Worksheets with case-sensitive Equals, so two requests
        /// may list the same worksheet name.
        /// </summary>
        protected bool referenceUpdateRequestWorkSheetContains(string name)
        {
            foreach (ReferenceUpdateWorksheet worksheet in tempReferenceUpdateRequest.Worksheets)
            {
                if (worksheet.WorksheetName.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        protected void readReferenceUpdateRequestWorksheetComplete()
        {
        }

        /// <summary>
        /// Reads Column Name rows below the header and appends each one to the worksheet's Columns
        /// in sheet order, rejecting a repeat within that worksheet.
        /// </summary>
        protected void readReferenceUpdateRequestColumnNames()
        {
            this.currentLevel++;
            this.currentRow++;

            //initialize values
            int failCount = 0;
            String name = null;

            do
            {
                if (this.rowContainsHigherLevelName())
                {
                    this.readReferenceUpdateRequestColumnNamesComplete();
                    this.currentLevel--;
                    return;
                }
                name = this.readName();

                if (name == null)
                {
                    if (failCount > 100)
                    {
                        break; //done reading
                    }
                    failCount++;
                    this.currentRow++;
                }
                else
                {
                    failCount = 0;

                    switch (name)
                    {
                        case "Column Name":
                            //required...
                            tempString = this.readString();
                            if (tempString == null)
                            {
                                throw new Exceptions.CanvasConfigurationReadException("Invalid Column Name", this.currentRow, this.currentLevel + 1);
                            }
                            else
                            {
                                if (this.readReferenceUpdateRequestColumnsNameColumnExists(tempString))
                                {
                                    throw new Exceptions.CanvasConfigurationReadException("Column name already specified", this.currentRow, this.currentLevel + 1);
                                }
                                this.tempReferenceUpdateRequestWorksheet.Columns.Add(tempString);
                                // The row advances only after the name is accepted; a rejected
                                // name throws from this same row.
                                this.currentRow++;
                            }

                            break;

                        default:
                            throw new Exceptions.CanvasConfigurationReadException("Invalid Configuration Property:" + name, this.currentRow, this.currentLevel);

                    }//end switch
                }//end else
            } while (true); //end while loop

            this.readReferenceUpdateRequestColumnNamesComplete();
            this.currentLevel--;
        }

        /// <summary>
        /// Linear, case-sensitive search of the open worksheet's Columns, so Name and name count as
        /// different columns.
        /// </summary>
        protected bool readReferenceUpdateRequestColumnsNameColumnExists(string columnName)
        {
            foreach (string existingColumn in this.tempReferenceUpdateRequestWorksheet.Columns)
            {
                if (existingColumn.Equals(columnName))
                {
                    return true;
                }
            }
            return false;
        }
        

        protected void readReferenceUpdateRequestColumnNamesComplete()
        {
        }


        ///////////////////////////////////////
        //helper methods

        protected String readName()
        {
            // Reads the name cell of the current row at column currentLevel using its displayed
            // Text. Any exception from the interop call and any empty text both give null, which
            // callers count as an empty row.
            String retVal = null;
            try
            {
                retVal = ((Excel.Range)configurationWorksheet.Cells[this.currentRow, this.currentLevel]).Text;
            }
            catch (Exception)
            {
                //do not rethrow this case...just a no read string
                retVal = null;
            }

            if (retVal == null || retVal.Length == 0)
            {
                return null;
            }
            return retVal;
        }

        /// <summary>
        /// Same as readName but for a given column; rowContainsHigherLevelName uses it to test the
        /// cells left of the current level.
        /// </summary>
        protected String readString(int column)
        {
            String retVal = null;
            try
            {
                retVal = ((Excel.Range)configurationWorksheet.Cells[this.currentRow, column]).Text;
            }
            catch (Exception)
            {
                //do not rethrow this case...just a no read string
                retVal = null;
            }

            if (retVal == null || retVal.Length == 0)
            {
                return null;
            }
            return retVal;
        }

        /// <summary>
        /// Reads the value cell, one column right of the name. Unlike the other two text readers it
        /// keeps empty text, so only an exception yields null and an empty cell comes back as an
        /// empty string.
        /// </summary>
        protected String readString()
        {
            String retVal = null;

            try
            {
                retVal = ((Excel.Range)configurationWorksheet.Cells[this.currentRow, currentLevel + 1]).Text;

            }
            catch (Exception)
            {
                //do not rethrow this case...just a no read string
                retVal = null;
            }

            if (retVal == null)
            {
                return null;
            }
            return retVal;
        }


        /// <summary>
        /// Assigns the cell's Value2 to bool? through a run-time conversion. TRUE or FALSE cells
        /// convert and an empty cell gives null; numbers or text make the conversion throw, which
        /// is caught and returned as null.
        /// </summary>
        protected bool? readBoolean()
        {
            bool? retVal = null;


            try
            {
                retVal = ((Excel.Range)configurationWorksheet.Cells[this.currentRow, currentLevel + 1]).Value2;
            }
            catch (Exception)
            {
                //do not rethrow this case...just a no read boolean
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// Like readBoolean but into a plain bool: an empty cell fails the conversion from null
        /// and, like any other failure, gives false.
        /// </summary>
        protected bool readExplicitBoolean()
        {
            bool retVal = false;

            try
            {
                retVal = ((Excel.Range)configurationWorksheet.Cells[this.currentRow, currentLevel + 1]).Value2;
            }
            catch
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// An empty cell stays null without an exception. Otherwise Convert.ToInt32 turns a double
        /// such as 12.0 into 12 and the text 42 into 42, while non-numeric text or a value beyond
        /// int range throws and comes back as null.
        /// </summary>
        protected int? readInt()
        {
            int? retVal = null;

            try
            {
                object cellValue = ((Excel.Range)configurationWorksheet.Cells[this.currentRow, currentLevel + 1]).Value2;
                if (cellValue != null)
                {
                    retVal = Convert.ToInt32(cellValue);
                }
            }
            catch (Exception)
            {
                //do not rethrow this case...just a no read int
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// Reads Value rather than Value2; for a number cell both give a double, so 1.5 rounds to 2
        /// under Convert.ToInt32. An empty cell and any exception both give 0.
        /// </summary>
        protected int readExplicitInt()
        {
            int retVal = 0;

            try
            {
                retVal = Convert.ToInt32(configurationWorksheet.Cells[this.currentRow, currentLevel + 1].Value);
            }
            catch
            {
                retVal = 0;
            }

            return retVal;
        }

        /// <summary>
        /// Tests columns 1 through currentLevel - 1 of the current row and returns true at the
        /// first non-empty cell, which marks a row owned by some ancestor. At level 3 columns 1 and
        /// 2 are checked; at level 1 the loop does not run and the answer is false. It overwrites
        /// tempString as a side effect.
        /// </summary>
        protected bool rowContainsHigherLevelName()
        {

            for (int c = 1; c < currentLevel; c++)
            {
                tempString = this.readString(c);
                if (tempString != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
