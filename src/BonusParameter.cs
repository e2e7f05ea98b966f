/*
 * Accumulates nine integer stat bonuses from skill and tactic data and reads them back as a total,
 * as one stat chosen by type, or as a separate copy. Fields start at zero, and each SetBonusParams
 * call adds onto the current values, so DataClear has to run before the bonuses are rebuilt or
 * earlier sources are counted again. The tactic overload adds only eight stats and leaves stamina
 * unchanged.
 */
using UnityEngine;

public class BonusParameter {
    public
    int inside_shoot,
        outside_shoot,
        dribble,
        pass,
        rebound,
        block,
        steal,
        passcut,
        stamina;

    /// <summary>
    /// Adds all nine stats, so negative bonuses lower the total; for example, inside_shoot 3, pass
    /// 2 and block -1 with the rest 0 gives 4.
    /// </summary>
    public int Sum {
        get {return inside_shoot + outside_shoot + dribble + pass + rebound + block + steal + passcut + stamina;}
    }
    /// <summary>
    /// Each read builds a new instance holding the current values, so later changes to either
    /// object do not affect the other.
    /// </summary>
    public BonusParameter Copy {
        get {
            return new BonusParameter() {
                inside_shoot = this.inside_shoot,
                outside_shoot = this.outside_shoot,
                dribble = this.dribble,
                pass = this.pass,
                rebound = this.rebound,
                block = this.block,
                steal = this.steal,
                passcut = this.passcut,
                stamina = this.stamina,
            };
         }
    }

    /// <summary>
    /// Zeroes every stat. Both SetBonusParams overloads add rather than assign, so this reset is
    /// what lets the bonuses be rebuilt from scratch.
    /// </summary>
    public void DataClear() {
        inside_shoot = 0;
        outside_shoot = 0;
        dribble = 0;
        pass = 0;
        rebound = 0;
        block = 0;
        steal = 0;
        passcut = 0;
        stamina = 0;
    }

    /// <summary>
    /// Adds the skill's values onto the current ones, so applying the same skill twice counts it
    /// twice.
    /// </summary>
    public void SetBonusParams(DataBase.SkillData _data) {
        inside_shoot += _data.inside_shoot;
        outside_shoot += _data.outside_shoot;
        dribble += _data.dribble;
        pass += _data.pass;
        rebound += _data.rebound;
        block += _data.block;
        steal += _data.steal;
        passcut += _data.passcut;
        stamina += _data.stamina;
    }

    /// <summary>
    /// Tacticsを受け取る
    /// </summary>
    /// <param name="_data"></param>
    public void SetBonusParams(DataBase.TacticData _data) {
        // TacticData contributes eight stats; stamina keeps whatever the skill calls or earlier
        // state gave it.
        inside_shoot += _data.inside_shoot;
        outside_shoot += _data.outside_shoot;
        dribble += _data.dribble;
        pass += _data.pass;
        rebound += _data.rebound;
        block += _data.block;
        steal += _data.steal;
        passcut += _data.passcut;
    }

    /// <summary>
    /// Maps a ParamType to its field. A type not listed in the switch returns 0.
    /// </summary>
    public int GetBonusOneParam(ParamType _type) {
        int returnValue= 0;

        switch (_type) {
        case ParamType.InsideShoot:
            returnValue = inside_shoot;
            break;
        case ParamType.OutsideShoot:
            returnValue = outside_shoot;
            break;
        case ParamType.Dribble:
            returnValue = dribble;
            break;
        case ParamType.Pass:
            returnValue = pass;
            break;
        case ParamType.Rebound:
            returnValue = rebound;
            break;
        case ParamType.Block:
            returnValue = block;
            break;
        case ParamType.Steal:
            returnValue = steal;
            break;
        case ParamType.Passcut:
            returnValue = passcut;
            break;
        case ParamType.Stamina:
            returnValue = stamina;
            break;
        }

        return returnValue;

    }

    /// <summary>
    /// Writes all nine values on one line to the match debug window.
    /// </summary>
    public void Log() {
        DebugWindowMatchLogic.Log(" inside_shoot:" + inside_shoot + " outside_shoot:" + outside_shoot + " dribble:" + dribble + " pass:" + pass + " rebound: " + rebound + " block: " + block + " steal: " + steal + " passcut: " + passcut + " stamina: " + stamina);
    }
}
