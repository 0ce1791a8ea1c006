using System;
using System.Collections.Generic;
using UnityEngine;

public class BasicSkillsTrick : Trick { public ChallengeEvent challengeEvent; public BasicSkillsTrick(ChallengeEvent challengeEvent) { } }
